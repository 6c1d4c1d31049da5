// Stand-in for FPMXLClient.ReportManagement.ReportOptions, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class ReportOptions
    {
        public bool EliminateEmptyColumns { get; set; }
        public bool EliminateEmptyRows { get; set; }
        public bool Formatting { get; set; }
        public bool IsApplicationIndependant { get; set; }
        public bool IsEnvironmentIndependant { get; set; }
        public bool KeepFormulaAfterRefresh { get; set; }
    }
}
