// Stand-in for FPMXLClient.Office.EPMOfficeUndoManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office
{
    public partial class EPMOfficeUndoManager
    {
        public EPMOfficeUndoManager(object oce) {  }
        public static void ClearUndoStack() { }
        public static void CloseBook(global::Microsoft.Office.Interop.Excel._Workbook workbook) { }
        public static bool HasActionToUndo(IOfficeConnectionContainer cont) => default;
        // No version of a report is saved for undo here: nothing to bring back.
        public dynamic RetreiveLastVersionOfReports() => new System.Collections.Generic.List<global::FPMXLClient.ReportManagement.IDynamicReport>();
        public static event EventHandler SavedReportListChanged;
        public static bool SaveOnlyAfterReportsAreLoaded { get; set; }
        public void SaveReportsByOfficeDocument() { }
        public void UpdateUndoRibbonButton() { }
    }
}
