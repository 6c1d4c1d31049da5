// Stand-in for FPMXLClient.ReportManagement.EPMExcelWorkBookManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class EPMExcelWorkBookManager
    {
        public static void ClearOnlineStateMap() { }
        public static void DetectEvdreFunctionsInWorkbook(global::Microsoft.Office.Interop.Excel._Workbook workbook) { }
        public static void ExpandBook(global::Microsoft.Office.Interop.Excel._Workbook workbook) { }
        public static event EventHandler ForceActivedSheet;
        public static event EventHandler ForceActivedSheetInLoop;
        public static dynamic GetConnectionsName(global::Microsoft.Office.Interop.Excel._Workbook w) => default;
        public static void RefreshBook(global::Microsoft.Office.Interop.Excel.Workbook activeWorkbook) { }
        public static void RefreshBook(global::Microsoft.Office.Interop.Excel.Workbook book, bool arg1, bool arg2, object worksheetSelection) { }
        public static void RefreshBookEvdre(object activeWorkbook) { }
        public static void RefreshSelectedSheets(global::Microsoft.Office.Interop.Excel.Workbook activeWorkbook, bool callToExpand, System.Collections.Generic.List<global::Microsoft.Office.Interop.Excel._Worksheet> selectedSheets) { }
    }
}
