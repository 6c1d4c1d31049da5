// Stand-in for FPMXLClient.Common.Macro, part of a library of the product that the repository does not hold.
// A Data Manager macro: its file's name and its steps (a line each, see V10_BusinessContext.V10_GetMacro).
using System;
using System.Collections.Generic;

namespace FPMXLClient.Common
{
    public partial class Macro
    {
        public string Name { get; set; }
        public List<string> Steps { get; set; } = new List<string>();
    }
}
