// Stand-in for FPMXLClient.Office.PowerPointOfficeFile, part of a library of the product that the repository does not hold:
// the office file wrapper of a PowerPoint presentation. Members are the ones src/ uses.
using System;

namespace FPMXLClient.Office
{
    public partial class PowerPointOfficeFile : OfficeFileBase
    {
        public PowerPointOfficeFile(object presentation) { Presentation = presentation; }
        public object Presentation { get; }
    }
}
