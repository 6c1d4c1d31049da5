// Stand-in for FPMXLClient.Office.EPMOfficeUndoManager, part of a library of the product that the repository does not hold.
// The undo stack of a sheet or document: saving takes a copy of each of its reports as they are; undo hands back the
// copies saved last (the caller refreshes them in place of the reports of the same ids).
using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.ReportManagement;

namespace FPMXLClient.Office
{
    public partial class EPMOfficeUndoManager
    {
        private static readonly Dictionary<object, Stack<List<IDynamicReport>>> _stacks = new Dictionary<object, Stack<List<IDynamicReport>>>();
        private readonly object _document;

        public EPMOfficeUndoManager(object oce) { _document = (oce as IOfficeConnectionContainer)?.GetOfficeDocument() ?? oce; }

        private static Stack<List<IDynamicReport>> StackOf(object document, bool create)
        {
            Stack<List<IDynamicReport>> stack;
            if (document != null && !_stacks.TryGetValue(document, out stack) && create)
                _stacks[document] = stack = new Stack<List<IDynamicReport>>();
            else if (document == null || !_stacks.TryGetValue(document, out stack))
                stack = null;
            return stack;
        }

        public static void ClearUndoStack() { _stacks.Clear(); SavedReportListChanged?.Invoke(null, EventArgs.Empty); }
        public static void CloseBook(global::Microsoft.Office.Interop.Excel._Workbook workbook)
        {
            if (workbook != null)
                foreach (var sheet in workbook.Worksheets)
                    _stacks.Remove(sheet);
        }
        public static bool HasActionToUndo(IOfficeConnectionContainer cont) => StackOf(cont?.GetOfficeDocument(), false)?.Count > 0;
        public dynamic RetreiveLastVersionOfReports()
        {
            var stack = StackOf(_document, false);
            var reports = stack == null || stack.Count == 0 ? new List<IDynamicReport>() : stack.Pop();
            SavedReportListChanged?.Invoke(this, EventArgs.Empty);
            return reports;
        }
        public static event EventHandler SavedReportListChanged;
        public static bool SaveOnlyAfterReportsAreLoaded { get; set; }
        public void SaveReportsByOfficeDocument()
        {
            var manager = _document == null ? null : EPMExcelReportManagerRepository.GetReportManager(_document);
            if (manager == null || manager.GetReportsCount() == 0)
                return;
            StackOf(_document, true).Push(manager.GetAllConnectedReports().Select(r => (IDynamicReport)r.Clone()).ToList());
            SavedReportListChanged?.Invoke(this, EventArgs.Empty);
        }
        public void UpdateUndoRibbonButton() { }
    }
}
