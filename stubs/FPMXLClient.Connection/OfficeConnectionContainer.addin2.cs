// Stand-in for FPMXLClient.Connection.OfficeConnectionContainer, part of a library of the product that the repository does not hold.
// The base of the office documents that hold connections (EPMExcelSheet ...): the IOfficeConnectionContainer members,
// which keep the default connection (OfficeConnectionContainer.default.cs), hand out a persist helper for the document,
// and answer the report members from the document's report manager (EPMExcelReportManagerRepository): its reports, the
// ones of a connection, a move of reports to another connection, the refresh of one report, the active one or all.
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Office;

namespace FPMXLClient.Connection
{
    public partial class OfficeConnectionContainer : IOfficeConnectionContainer
    {
        dynamic IOfficeConnectionContainer.GetReportManager() => GetReportManager();
        public virtual void Activate() { }
        public virtual void ExpandDocument() { }
        public virtual dynamic FillConnectionsList(object active, bool arg1) => new List<global::FPMXLClient.Common.ConnectionDescriptor>();
        // Outside a sheet there is no active cell: the active report, without a tuple.
        public virtual bool GetActiveCellReportAndTuple(out global::FPMXLClient.ReportManagement.IReport activeCellReport, out global::FPMXLClient.Common.EpmTuple selectedTuple, out IConnection connection)
        {
            var report = GetReportManager()?.GetActiveReport() as global::FPMXLClient.ReportManagement.IDynamicReport;
            activeCellReport = report;
            selectedTuple = null;
            connection = report?.ConnectionDescriptor != null && ConnectionManager.IsConnectionOpened(report.ConnectionDescriptor) ? ConnectionManager.GetConnection(report.ConnectionDescriptor) : null;
            return report != null;
        }
        public virtual dynamic GetDefaultConnectionDescriptor() => DefaultConnection;
        public virtual string GetDisplayName() => GetName();
        public virtual string GetName() => string.Empty;
        public virtual object GetOfficeDocument() => null;
        public virtual dynamic GetPersistHelper(object arg0) => new global::FPMXLClient.Persistence.PersistHelper(GetOfficeDocument());
        public virtual dynamic GetReportAndTuple(global::Microsoft.Office.Interop.Excel.Range range, out global::FPMXLClient.ReportManagement.IReport activeReport, out global::FPMXLClient.Common.EpmTuple activeTuple, out IConnection connection) { activeReport = null; activeTuple = null; connection = null; return false; }
        // The reports that use the connection; asked to count the cells too (arg1), a document that uses the connection with
        // no report on it answers one entry that stands for its cells, keyed (and named) by the cell-based sheet's resource.
        public virtual List<global::FPMXLClient.ReportManagement.ReportDesc> GetReportsUsingConnection(global::FPMXLClient.Common.ConnectionDescriptor connDescriptor, bool arg1)
        {
            var manager = GetReportManager();
            var reports = manager == null ? new List<global::FPMXLClient.ReportManagement.ReportDesc>()
                : manager.GetReportsUsingConnection(connDescriptor, arg1).Select(id => new global::FPMXLClient.ReportManagement.ReportDesc { ReportIdent = id, ReportName = manager.GetDynamicReport(id)?.Name }).ToList();
            if (arg1 && reports.Count == 0 && connDescriptor != null && connDescriptor.Equals(DefaultConnection))
            {
                var cellBased = global::FPMXLClient.Common.Properties.Resources.IDS_CELLBASED_SHEET;
                reports.Add(new global::FPMXLClient.ReportManagement.ReportDesc { ReportIdent = cellBased, ReportName = cellBased });
            }
            return reports;
        }
        public virtual global::FPMXLClient.Common.ConnectionDescriptor GetStoredDefaultConnectionDescriptor() => DefaultConnection;
        public virtual bool HasReports() => GetReportManager()?.GetReportsCount() > 0;
        public virtual bool IsEpmContainer() => true;
        // The active report; while a collapse is rewritten without the server, the collapsed report (an API call may leave the
        // active cell off it).
        public virtual dynamic RefreshActiveReport() => GetReportManager()?.RefreshReport(global::FPMXLClient.Common.FPMXlGlobals.IsOnCollapse
            && !string.IsNullOrEmpty(global::FPMXLClient.Common.FPMXlGlobals.ExpandedReportIdent)
                ? GetReportManager().GetDynamicReport(global::FPMXLClient.Common.FPMXlGlobals.ExpandedReportIdent) : GetReportManager().GetActiveReport()) == true;
        public virtual void RefreshDocument(bool arg0, bool arg1) => GetReportManager()?.RefreshAllReports(arg0, arg1);
        public virtual void RefreshDocument(bool arg0) => RefreshDocument(arg0, true);
        // The data of every report again, over the axes it has (false when there is no report to refresh).
        public virtual bool RefreshReportsData()
        {
            var manager = GetReportManager();
            if (manager == null || !manager.HasRefreshRepport())
                return false;
            manager.RefreshAllReports(true, false);
            return true;
        }
        public virtual dynamic RefreshSpecificReport(string reportIdentifier) => GetReportManager()?.RefreshReport(GetReportManager().GetDynamicReport(reportIdentifier)) == true;
        public virtual void RemoveConnection(object removedConnDesc) { if (Equals(removedConnDesc, DefaultConnection)) DefaultConnection = null; }
        public virtual void ReportsConnected() { }
        public virtual void SetDefaultConnectionDescriptor(object arg0, bool arg1) { DefaultConnection = arg0 as global::FPMXLClient.Common.ConnectionDescriptor; ConnectionManager.OnDefaultConnectionChanged(); }
        // Moves each report named (report id to new connection) to its new connection and refreshes it there.
        public virtual void SetReportsNewConnection(object mappedReports)
        {
            var manager = GetReportManager();
            if (manager != null && mappedReports is IDictionary<string, global::FPMXLClient.Common.ConnectionDescriptor> map)
                foreach (var change in map)
                    manager.ChangeReportConnection(change.Key, change.Value);
        }
    }
}
