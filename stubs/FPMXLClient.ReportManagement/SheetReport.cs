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
        public static dynamic EPMSuppressRequestedStatic { get; set; } = new System.Collections.Generic.Dictionary<object, object>();
        public static dynamic AxisOverrideRequestedStatic { get; set; } = new System.Collections.Generic.Dictionary<object, object>();
        public static dynamic DimensionMembersRequestedStatic { get; set; } = new System.Collections.Generic.Dictionary<object, object>();
        public static dynamic DimensionSortingRequestedStatic { get; set; } = new System.Collections.Generic.Dictionary<object, object>();
        public static dynamic EPMAutoFillsStatic { get; set; } = new System.Collections.Generic.Dictionary<object, object>();
        public static dynamic EPMReportOptionsStatic { get; set; } = new System.Collections.Generic.Dictionary<object, object>();
        public static dynamic InsertionBeforeAfterRequestedStatic { get; set; } = new System.Collections.Generic.Dictionary<object, object>();
        public static System.Collections.Generic.Dictionary<global::Microsoft.Office.Interop.Excel._Worksheet, System.Collections.Generic.List<global::FPMXLClient.Common.EPMDriverBasedRefreshParams>> EPMDriverBasedRefreshParamsRequestedStatic { get; set; } = new System.Collections.Generic.Dictionary<global::Microsoft.Office.Interop.Excel._Worksheet, System.Collections.Generic.List<global::FPMXLClient.Common.EPMDriverBasedRefreshParams>>();
    }
}
