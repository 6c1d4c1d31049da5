// Stand-in for FPMXLClient.Common.EPMDriverBasedRefreshParams, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class EPMDriverBasedRefreshParams
    {
        public EPMDriverBasedRefreshParams(string formulaName, global::Microsoft.Office.Interop.Excel.Range xlRange, string reportIdentList, string targetReportIdentList, bool applyRow) {  }
        public bool ApplyRow { get; set; }
        public bool Equals(EPMDriverBasedRefreshParams param) => default;
        public global::Microsoft.Office.Interop.Excel.Range Range { get; set; }
        public string Report { get; set; }
        public string TargetReport { get; set; }
    }
}
