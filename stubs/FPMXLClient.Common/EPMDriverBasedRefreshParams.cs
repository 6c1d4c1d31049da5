// Stand-in for FPMXLClient.Common.EPMDriverBasedRefreshParams, part of a library of the product that the repository does not hold.
// What an =EPMDriverBasedRefresh(...) asks: its name, the range of its drivers, the reports they lie in (all when none),
// the report to refresh after them and whether the driven cells are the driver's row (else its column). Two requests
// of the same name are the same one (a recalculation replaces it).
using System;

namespace FPMXLClient.Common
{
    public partial class EPMDriverBasedRefreshParams
    {
        public EPMDriverBasedRefreshParams(string formulaName, global::Microsoft.Office.Interop.Excel.Range xlRange, string reportIdentList, string targetReportIdentList, bool applyRow)
        {
            FormulaName = formulaName;
            Range = xlRange;
            Report = reportIdentList;
            TargetReport = targetReportIdentList;
            ApplyRow = applyRow;
        }
        public bool ApplyRow { get; set; }
        public bool Equals(EPMDriverBasedRefreshParams param) => param != null && string.Equals(FormulaName, param.FormulaName, StringComparison.OrdinalIgnoreCase);
        public global::Microsoft.Office.Interop.Excel.Range Range { get; set; }
        public string Report { get; set; }
        public string TargetReport { get; set; }
    }
}
