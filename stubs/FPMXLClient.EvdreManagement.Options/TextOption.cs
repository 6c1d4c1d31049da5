// Stand-in for FPMXLClient.EvdreManagement.Options.TextOption, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.EvdreManagement.Options
{
    public partial class TextOption
    {
        public static dynamic TextForVariables { get; set; }
    }
}
