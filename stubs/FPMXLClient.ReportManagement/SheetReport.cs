// Stand-in for FPMXLClient.ReportManagement.SheetReport, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class SheetReport
    {
        public dynamic AcrossAxis { get; set; }
        public dynamic DownAxis { get; set; }
        public dynamic EPMAutoFills { get; set; }
        public static bool GetAreaValidIndexes(global::Microsoft.Office.Interop.Excel.Range range, global::Microsoft.Office.Interop.Excel.Worksheet worksheet, ref int lastRow, ref int firstCol, ref int firstRow, ref int lastCol, bool arg6, string empty, bool arg8, ref System.Array reportArray, ref bool isHead, ref bool isRow) => default;
        public dynamic InsertionBeforeAfterRequested { get; set; }
        public System.Collections.Generic.List<global::Microsoft.Office.Interop.Excel.Range> UnrecognizedRange { get; set; } = new System.Collections.Generic.List<global::Microsoft.Office.Interop.Excel.Range>();
        public enum EPMSuppressRequestedStatic { Add, ContainsKey }
        public enum AxisOverrideRequestedStatic { Add, ContainsKey }
        public enum DimensionMembersRequestedStatic { Add, ContainsKey }
        public enum DimensionSortingRequestedStatic { Add, ContainsKey }
        public enum EPMAutoFillsStatic { Add, ContainsKey }
        public enum EPMReportOptionsStatic { Add, ContainsKey }
        public enum InsertionBeforeAfterRequestedStatic { Add, ContainsKey }
        public enum EPMDriverBasedRefreshParamsRequestedStatic { Add, ContainsKey }
    }
}
