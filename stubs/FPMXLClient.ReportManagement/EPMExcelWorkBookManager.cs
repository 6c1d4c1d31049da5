// Stand-in for FPMXLClient.ReportManagement.EPMExcelWorkBookManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values. A refresh of the book refreshes
// the reports of its worksheets (the EVDRE refresh those of its sheets that hold an EVDRE), each with the context of its own
// sheet (a sheet whose report's connection is not open keeps that report's cells, the other sheets are read all the same, and
// the first refusal is told after them).
using System;
using System.Linq;

namespace FPMXLClient.ReportManagement
{
    public partial class EPMExcelWorkBookManager
    {
        public static void ClearOnlineStateMap() { }
        public static void DetectEvdreFunctionsInWorkbook(global::Microsoft.Office.Interop.Excel._Workbook workbook) { }
        // The expand of a book reads its EVDRE sheets again, as their refresh does (the expansion of their rows belongs to the
        // EVDRE engine, which is not here).
        public static void ExpandBook(global::Microsoft.Office.Interop.Excel._Workbook workbook) => RefreshBookEvdre(workbook, true);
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

        // Sheets that hold an EVDRE are refreshed (expanded) between the book's VBA hooks (EvdreManager.RunWithHooks).
        private static void RefreshSheets(System.Collections.Generic.IEnumerable<object> sheets, bool expand = false)
        {
            var refusals = new System.Collections.Generic.List<global::FPMXLClient.Connection.InvalidConnectionException>();
            var worksheets = sheets.OfType<global::Microsoft.Office.Interop.Excel._Worksheet>().ToList();
            global::FPMXLClient.EvdreManagement.EvdreManager.RunWithHooks(worksheets, expand, () => InEachSheetContext(worksheets, sheet =>
            {
                try { global::FPMXLClient.Office.EPMExcelReportManagerRepository.GetReportManager(sheet).RefreshAllReports(true, true); }
                catch (global::FPMXLClient.Connection.InvalidConnectionException refusal) { refusals.Add(refusal); }
            }));
            if (refusals.Count > 0)
                throw refusals[0];
        }

        // Works on each sheet with its own context loaded (its locks, else its workbook's, else the selection), then loads
        // the active sheet's again: the active sheet stays active and keeps its locks.
        private static void InEachSheetContext(System.Collections.Generic.IList<global::Microsoft.Office.Interop.Excel._Worksheet> sheets, Action<global::Microsoft.Office.Interop.Excel._Worksheet> work)
        {
            var active = sheets.FirstOrDefault()?.Application?.ActiveSheet as global::Microsoft.Office.Interop.Excel._Worksheet;
            try
            {
                foreach (var sheet in sheets)
                {
                    new global::FPMXLClient.Office.EPMExcelSheet(sheet).LoadWorksheetContext(false);
                    work(sheet);
                }
            }
            finally
            {
                if (active != null)
                    new global::FPMXLClient.Office.EPMExcelSheet(active).LoadWorksheetContext(false);
            }
        }

        // Refreshes each worksheet of the book that holds an EVDRE report, as the refresh of the active sheet does; an offline book keeps its cells.
        public static void RefreshBookEvdre(object activeWorkbook) => RefreshBookEvdre(activeWorkbook as global::Microsoft.Office.Interop.Excel._Workbook, false);

        private static void RefreshBookEvdre(global::Microsoft.Office.Interop.Excel._Workbook book, bool expand)
        {
            if (book != null && !WorkbookIsOffline(book))
                RefreshSheets(book.Worksheets.OfType<global::Microsoft.Office.Interop.Excel.Worksheet>().Where(global::FPMXLClient.EvdreManagement.EvdreManagerRepository.HasEvdreFunctions), expand);
        }
        public static void RefreshSelectedSheets(global::Microsoft.Office.Interop.Excel.Workbook activeWorkbook, bool callToExpand, System.Collections.Generic.List<global::Microsoft.Office.Interop.Excel._Worksheet> selectedSheets) =>
            RefreshSheets(selectedSheets ?? new System.Collections.Generic.List<global::Microsoft.Office.Interop.Excel._Worksheet>(), callToExpand);
    }
}
