// Stand-in for FPMXLClient.Office.EPMExcelReportManagerRepository, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values; a change of the active report
// or of the active cell on a report is raised to the listeners.
using System;

namespace FPMXLClient.Office
{
    public partial class EPMExcelReportManagerRepository
    {
        // The active cell moved on a report: its listeners read the report at the cell (the range is the sender).
        public static void ActiveReportCellChanged(global::Microsoft.Office.Interop.Excel.Range target) => ActiveReportCellChangedEvent?.Invoke(target, EventArgs.Empty);
        public static event System.EventHandler ActiveReportCellChangedEvent;
        // The active report of the document may have changed: its listeners read it again from the document's report manager.
        public static void ActiveReportChanged(object arg0, object reportIdent, bool forceRefreshFormulas) => ActiveReportChangedEvent?.Invoke(arg0, forceRefreshFormulas);
        public static void ActiveReportChanged(object arg0, object arg1) => ActiveReportChangedEvent?.Invoke(arg0, false);
        public static event global::FPMXLClient.ReportManagement.ActiveReportChangedDelegate ActiveReportChangedEvent;
        public static event EventHandler AfterRefreshEvent;
        public static event EventHandler BeforeRefreshEvent;
        public static void CloseBook(global::Microsoft.Office.Interop.Excel._Workbook workbook) { if (workbook != null) foreach (var sheet in workbook.Worksheets) _reportManagers.Remove(sheet); }
        public static void Disconnect(global::FPMXLClient.Common.ConnectionDescriptor currConnectionDescriptor) { }
        public static global::FPMXLClient.ReportManagement.IEPMExcelReportManager GetEpmExcelReportManager(object worksheet) => GetReportManager(worksheet) as global::FPMXLClient.ReportManagement.IEPMExcelReportManager;
        // One report manager for each sheet or document, created on first use (an Excel one for a worksheet); a
        // container that wraps a sheet or document stands for it.
        private static readonly System.Collections.Generic.Dictionary<object, EPMReportManager> _reportManagers = new System.Collections.Generic.Dictionary<object, EPMReportManager>();
        public static EPMReportManager GetReportManager(object sourceSheet)
        {
            if (sourceSheet is global::FPMXLClient.Connection.OfficeConnectionContainer container && container.GetOfficeDocument() != null) sourceSheet = container.GetOfficeDocument();
            if (sourceSheet == null) return null;
            EPMReportManager manager;
            if (!_reportManagers.TryGetValue(sourceSheet, out manager))
            {
                manager = sourceSheet is global::Microsoft.Office.Interop.Excel._Worksheet ? new global::FPMXLClient.Common.EPMExcelReportManager() : new EPMReportManager();
                manager.Document = sourceSheet;
                manager.PersistHelper = new global::FPMXLClient.Persistence.PersistHelper(sourceSheet);
                // A worksheet's reports start with no driver-based refresh requested.
                if (sourceSheet is global::Microsoft.Office.Interop.Excel._Worksheet worksheet && !global::FPMXLClient.ReportManagement.SheetReport.EPMDriverBasedRefreshParamsRequestedStatic.ContainsKey(worksheet))
                    global::FPMXLClient.ReportManagement.SheetReport.EPMDriverBasedRefreshParamsRequestedStatic[worksheet] = new System.Collections.Generic.List<global::FPMXLClient.Common.EPMDriverBasedRefreshParams>();
                _reportManagers.Add(sourceSheet, manager);
            }
            // The reports kept with the sheet's workbook are made again once their connection is open, and the reports join the
            // application of their connection once it is open (again).
            manager.LoadSavedReports();
            manager.ConnectAllDisconnectedReports();
            return manager;
        }
        public static void LogOff() { }
        public static event System.EventHandler ReportDeletedEvent;
        public static void UpdateChangedReports() { }
        public static void VariablesChanged(IOfficeConnectionContainer container, string empty, bool arg2) { }
        public static void VariablesChanged(object document, string empty) { }
        public static dynamic VariablesChangedEvent { get; set; }
    }
}
