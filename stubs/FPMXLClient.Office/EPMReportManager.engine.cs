// Stand-in for FPMXLClient.Office.EPMReportManager (the product's report library, not in the repository): the reports
// of one sheet or document, kept as the engine keeps them. A report gets a free id ("000", "001", ...), is kept when it
// is refreshed or saved, is found by its id and, on a sheet, as the active report at the active cell. A refresh lays out
// the tuples of each axis from the members put on it and writes their member cells (an EPMOlapMember formula with the
// member's unique name, caption and the report id) and records the sheet's refresh time; it computes no data and formats nothing.
// A refresh of a sheet without a report that holds EPM functions (CellBasedFunctionStatusNamedRange) computes the sheet again.
using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Common;
using FPMXLClient.ReportManagement;

namespace FPMXLClient.Office
{
    using XL = global::Microsoft.Office.Interop.Excel;

    public partial class EPMReportManager
    {
        // The sheet or document whose reports these are (set by EPMExcelReportManagerRepository).
        internal object Document { get; set; }

        private XL._Worksheet Sheet => Document as XL._Worksheet;

        private IDynamicReport Find(object reportIdent)
        {
            var ident = reportIdent as string ?? (reportIdent as IDynamicReport)?.ReportIdent;
            return ident == null ? null : ConnectedReports.FirstOrDefault(r => r.ReportIdent == ident);
        }

        public string GetFreeReportIdentifier()
        {
            int index = 0;
            while (Find(index.ToString("000")) != null)
                index++;
            return index.ToString("000");
        }

        public List<string> GetReportList() => ConnectedReports.Select(r => r.ReportIdent).ToList();
        public int GetReportsCount() => ConnectedReports.Count;
        public bool HasReport(object activeReportForInputID) => Find(activeReportForInputID) != null;
        public IDynamicReport GetDynamicReport(object activeReportForInputID) => Find(activeReportForInputID);
        public IDynamicReport LoadReport(object activeReportForInputID) => Find(activeReportForInputID);
        public IDynamicReport LoadReport(string arg0, bool arg1) => Find(arg0);
        public IDynamicReport LoadReport(object reportIdent, bool arg1, out List<string> otherReportsReloaded)
        {
            otherReportsReloaded = new List<string>();
            return Find(reportIdent);
        }

        public ConnectionDescriptor GetConnectionDescriptor(object reportIdent) => Find(reportIdent)?.ConnectionDescriptor;

        public List<string> GetReportsUsingConnection(ConnectionDescriptor descriptor, bool arg1) =>
            ConnectedReports.Where(r => descriptor != null && r.ConnectionDescriptor != null && r.ConnectionDescriptor.Equals(descriptor)).Select(r => r.ReportIdent).ToList();

        // The active report: on a sheet, the one that covers the active cell when the sheet is the active one, else the one
        // that the active cell lies beside (up to two rows below it or two columns right of it).
        public IDynamicReport GetActiveReport()
        {
            var sheet = Sheet;
            if (sheet == null)
                return ConnectedReports.FirstOrDefault(r => r.ReportIdent == OfficeApplicationManager.ActiveReportID);
            var application = sheet.Application;
            if (application == null || !ReferenceEquals(application.ActiveSheet, sheet))
                return null;
            var cell = application.ActiveCell;
            return cell == null ? null : ConnectedReports.FirstOrDefault(r => r.IsOnReport(cell)) ?? ConnectedReports.OfType<DynamicReport>().FirstOrDefault(r => r.IsBeside(cell));
        }

        // Whether there is a report to refresh (in a Word document or a presentation, a token counts; on a sheet, the EPM functions
        // that src recorded it holds).
        public static bool HasRefreshRepport(object reportImpacted) => reportImpacted is IDynamicReport;
        public bool HasRefreshRepport() => ConnectedReports.Count > 0 || EPMWordAndPpt.HasTokens(Document) || HoldsFunctions;

        private bool HoldsFunctions => Sheet != null && new global::FPMXLClient.Connection.CellBasedFunctionStatusNamedRange(Sheet).HasFunctions;

        public string GetActiveReportIdentifier() => (GetActiveReport() as IDynamicReport)?.ReportIdent;
        public bool HasAnActiveReport() => GetActiveReport() != null;

        // Keeps the report (in place of the one with its id) and lays it out; false when there is no report.
        public bool RefreshReport(object reportImpacted)
        {
            var report = reportImpacted as DynamicReport;
            if (report == null)
                return false;
            if (Sheet != null)
            {
                DynamicReport.RecomputeRequests(Sheet);
                report.CheckRoom(ConnectedReports.OfType<DynamicReport>());
            }
            Keep(report);
            report.Layout(Sheet);
            PersistReport(report);
            global::FPMXLClient.UILayer.EvdreManagement.SheetRefreshTime.Record(Sheet);
            return true;
        }

        // Moves a report to another connection and lays it out again; it joins the connection's application (now, or once it is open).
        public void ChangeReportConnection(string reportIdent, ConnectionDescriptor descriptor)
        {
            var report = Find(reportIdent) as DynamicReport;
            if (report == null || descriptor == null)
                return;
            report.ConnectionDescriptor = descriptor;
            Join(report);
            RefreshReport(report);
        }

        // The reports join the application of their connection where it is open (the one they read was closed since, or they were
        // moved to a connection not open then): on a sheet's activation, and each time the report manager is taken (GetReportManager).
        public void ConnectAllDisconnectedReports() => ConnectedReports.OfType<DynamicReport>().ToList().ForEach(Join);

        // When the report's connection is open and its application is not the report's: the report's application becomes that
        // one, and each member of its axes (as put on them and as laid out) and of its page axis the member of that application
        // with the same id (a member taken from a cell keeps its reference; a member the application lacks stays as it is), so
        // that the report reads and writes in the context of that application (and the locks set on it), its cells as they are
        // until the next refresh.
        private static void Join(DynamicReport report)
        {
            var descriptor = report.ConnectionDescriptor;
            var application = descriptor != null && global::FPMXLClient.Connection.ConnectionManager.IsConnectionOpened(descriptor)
                ? global::FPMXLClient.Connection.ConnectionManager.GetConnection(descriptor)?.GetApplication(descriptor.GetApplicationName()) as global::FPMXLClient.OlapUtilities.OlapApplication
                : null;
            if (application == null || ReferenceEquals(application, report.OlapApplication))
                return;
            report.OlapApplication = application;
            report.ApplicationName = application.ApplicationName;
            Func<CellInfo, CellInfo> rejoin = c => application.TryGetMemberInfo(c?.GetMemberInfo()?.ID, null) is global::FPMXLClient.OlapUtilities.Member member ? new CellInfo(member, c.DynamicExpansionType) { cellReference = c.cellReference } : c;
            foreach (var axis in new[] { report.DownAxis, report.AcrossAxis })
            {
                axis.MembersDefinition = axis.MembersDefinition.Select(t => new AxisTupleInfo(t.AxisTupleMembers.Select(rejoin))).ToList();
                axis.ResultMembers?.ForEach(t => t.AxisTupleMembers = t.AxisTupleMembers.Select(m => application.TryGetMemberInfo(m?.ID, null) ?? m).ToList());
            }
            foreach (var header in report.FilterAxis)
                header.CellInfo = rejoin(header.CellInfo);
            Rekey(report, application);
            JoinCustomMembers(report, application);
        }

        // The report's settings that a layout reads by the dimensions or members of its former application (the properties its
        // members show, its sorts by members and by values) take those of that application with the same names.
        private static void Rekey(DynamicReport report, global::FPMXLClient.OlapUtilities.OlapApplication application)
        {
            Func<global::FPMXLClient.OlapUtilities.Dimension, global::FPMXLClient.OlapUtilities.Dimension> same = d => application.GetDimensionFromName(d?.ID) as global::FPMXLClient.OlapUtilities.Dimension ?? d;
            var properties = (Dictionary<global::FPMXLClient.OlapUtilities.Dimension, global::FPMXLClient.OlapUtilities.Property>)((IDynamicReport)report).DisplayPropertiesByDimension;
            var shown = properties.ToList();
            properties.Clear();
            shown.ForEach(p => properties[same(p.Key)] = p.Value);
            foreach (var info in new[] { report.DownAxis, report.AcrossAxis }.SelectMany(a => a.MetaDataSortingInfos ?? new List<MetaDataSortingInfo>()).Where(i => i != null))
                info.Dimension = same(info.Dimension);
            if (report.SortingInfo is global::FPMXLClient.OlapUtilities.SortingInfo sorting)
            {
                sorting.Application = application;
                sorting.MembersByLevel = sorting.MembersByLevel.Select(l => l?.Select(m => application.TryGetMemberInfo(m?.ID, null) ?? m).ToList()).ToList();
            }
        }

        public void RefreshNewReport(object reportFPM) => RefreshReport(reportFPM);

        // Refreshes each report; one whose connection is not open keeps its cells, and the first such refusal is told once after
        // the others are read (not in the refresh after a submit: the submit's result tells of the report it refused). A sheet
        // without a report that holds EPM functions is computed again, as a report's layout does, for them to read the server.
        public void RefreshAllReports(bool arg0, bool arg1)
        {
            if (!ConnectedReports.OfType<DynamicReport>().Any() && HoldsFunctions)
            {
                bool onRefresh = FPMXlGlobals.IsOnRefresh;
                FPMXlGlobals.IsOnRefresh = true;
                try { Sheet.Calculate(); }
                finally { FPMXlGlobals.IsOnRefresh = onRefresh; }
            }
            var refusals = new List<global::FPMXLClient.Connection.InvalidConnectionException>();
            foreach (var report in ConnectedReports.OfType<DynamicReport>().ToList())
            {
                try { RefreshReport(report); }
                catch (global::FPMXLClient.Connection.InvalidConnectionException refusal) { refusals.Add(refusal); }
            }
            if (refusals.Count > 0 && !FPMXlGlobals.IsOnRefreshAfterSubmit)
                throw refusals[0];
        }

        public void SaveReport(object report, bool arg1)
        {
            Keep(report as IDynamicReport);
            PersistReport(report as DynamicReport);
        }

        // The changed report takes the place of the one with its id and is laid out there.
        public void UpdateConnectedReport(object reportTarget) => RefreshReport(reportTarget);

        // Deletes one report (by its id or itself) or each of a list of them, clearing their member and data cells when asked.
        public void DeleteReport(object reportIdentToDelete, object hasToClearAllCells)
        {
            if (reportIdentToDelete is System.Collections.IEnumerable several && !(reportIdentToDelete is string))
            {
                foreach (var one in several.Cast<object>().ToList())
                    DeleteReport(one, hasToClearAllCells);
                return;
            }
            var report = Find(reportIdentToDelete) as DynamicReport;
            if (report == null)
                return;
            if (true.Equals(hasToClearAllCells))
            {
                report.ClearCells(Sheet);
                report.ClearData(Sheet);
            }
            ConnectedReports.Remove(report);
            ForgetSaved(report.ReportIdent);
        }

        private void Keep(IDynamicReport report)
        {
            if (report == null || string.IsNullOrEmpty(report.ReportIdent))
                return;
            var kept = Find(report.ReportIdent);
            if (ReferenceEquals(kept, report))
                return;
            if (kept == null)
                ConnectedReports.Add(report);
            else
            {
                // The report it stands in place of leaves the sheet (an undo or a copy brings back another version).
                (kept as DynamicReport)?.ClearCells(Sheet);
                ConnectedReports[ConnectedReports.IndexOf(kept)] = report;
            }
            if (report is DynamicReport dynamicReport)
            {
                dynamicReport.Document = Document;
                // The options of the sheet a report lies on are its sheet options.
                if (Sheet != null && dynamicReport.ReportOptions != null && dynamicReport.ReportOptions.SheetOptions == null)
                    dynamicReport.ReportOptions.SheetOptions = DocumentOptionsRepository.GetSheetOptions(Sheet);
            }
            // A sheet without a connection of its own takes the one of the first report put on it.
            var container = Document == null ? null : OfficeApplicationManager.OfficeApplication?.GetContainer(Document);
            if (container != null && container.GetDefaultConnectionDescriptor() == null && report.ConnectionDescriptor != null)
                container.SetDefaultConnectionDescriptor(report.ConnectionDescriptor, false);
        }
    }
}
