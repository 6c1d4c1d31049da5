// Stand-in for FPMXLClient.ReportManagement.EPMExcelWorkBookManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values. A refresh of the book refreshes
// the reports of its worksheets.
using System;
using System.Linq;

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
        public static void RefreshBook(global::Microsoft.Office.Interop.Excel.Workbook activeWorkbook) => RefreshBook(activeWorkbook, false, false, null);

        // Refreshes the reports of each worksheet of the book (of those selected, when a selection is given); an offline book keeps its cells.
        public static void RefreshBook(global::Microsoft.Office.Interop.Excel.Workbook book, bool arg1, bool arg2, object worksheetSelection)
        {
            if (book == null || WorkbookIsOffline(book))
                return;
            var selection = (worksheetSelection as System.Collections.IEnumerable)?.Cast<object>().ToList();
            RefreshSheets(book.Worksheets.Cast<object>().Where(sheet => selection == null || selection.Contains(sheet)));
        }

        private static void RefreshSheets(System.Collections.Generic.IEnumerable<object> sheets)
        {
            foreach (var sheet in sheets.OfType<global::Microsoft.Office.Interop.Excel._Worksheet>().ToList())
                global::FPMXLClient.Office.EPMExcelReportManagerRepository.GetReportManager(sheet).RefreshAllReports(true, true);
        }
        public static void RefreshBookEvdre(object activeWorkbook) { }
        public static void RefreshSelectedSheets(global::Microsoft.Office.Interop.Excel.Workbook activeWorkbook, bool callToExpand, System.Collections.Generic.List<global::Microsoft.Office.Interop.Excel._Worksheet> selectedSheets) =>
            RefreshSheets(selectedSheets ?? new System.Collections.Generic.List<global::Microsoft.Office.Interop.Excel._Worksheet>());
    }
}
