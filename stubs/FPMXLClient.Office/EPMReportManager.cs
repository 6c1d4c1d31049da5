// Stand-in for FPMXLClient.Office.EPMReportManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office
{
    public partial class EPMReportManager
    {
        public bool AreBothAxisUsedByAnotherReport(string reportIdentC, string reportIdentR) => default;
        public global::FPMXLClient.OlapUtilities.Dimension CheckIfTheReportCanBeUpdateWithDimension(global::FPMXLClient.ReportManagement.IDynamicReport dynamicReport, System.Collections.Generic.IEnumerable<dynamic> arg1, System.Collections.Generic.IEnumerable<dynamic> arg2, System.Collections.Generic.IEnumerable<dynamic> arg3, out string dimensionOwnerName) { dimensionOwnerName = default; return default; }
        public global::FPMXLClient.OlapUtilities.Hierarchy CheckIfTheReportCanBeUpdateWithHierarchy(global::FPMXLClient.ReportManagement.IDynamicReport dynamicReport, System.Collections.Generic.IEnumerable<dynamic> arg1, System.Collections.Generic.IEnumerable<dynamic> arg2, System.Collections.Generic.IEnumerable<dynamic> arg3, out string hierarchyOwnerName) { hierarchyOwnerName = default; return default; }
        public void ConnectAllDisconnectedReports() { }
        public System.Collections.Generic.List<global::FPMXLClient.ReportManagement.IDynamicReport> ConnectedReports { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.ReportManagement.IDynamicReport>();
        public void DeleteReport(object reportIdentToDelete, object hasToClearAllCells) { }
        public void EnsureDependencyLoading(object arg0) { }
        public dynamic GetActiveReport() => default;
        public string GetActiveReportIdentifier() => default;
        public System.Collections.Generic.List<global::FPMXLClient.ReportManagement.IDynamicReport> GetAllConnectedReports() => ConnectedReports;
        public dynamic GetAllDynamicReports() => ConnectedReports.FindAll(r => r is global::FPMXLClient.ReportManagement.DynamicReport);
        public global::FPMXLClient.Common.ConnectionDescriptor GetConnectionDescriptor(object reportIdent) => default;
        public void GetDataFromSpecialPaste(string clipBoardData, out global::FPMXLClient.ReportManagement.DynamicReport drep, out global::FPMXLClient.Common.Credentials copiedCredentials, out global::FPMXLClient.Common.ConnectionDescriptor copiedConnectionDescriptor, out global::FPMXLClient.ExcelUIDialog.CustomMembersSetPersistency copiedCustomMembersHolder) { drep = default; copiedCredentials = default; copiedConnectionDescriptor = default; copiedCustomMembersHolder = default; }
        public System.Collections.Generic.List<string> GetDependentReportList(string reportId) => default;
        public System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Dimension> GetDimensionsUsedByReportInAxis(object reportIdent, global::FPMXLClient.ReportManagement.HierarchyUsage usage) => default;
        public dynamic GetDynamicReport(object activeReportForInputID) => default;
        public string GetFreeReportIdentifier() => default;
        public System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Hierarchy> GetHierarchiesUsedByReportInAxis(object reportIdent, global::FPMXLClient.ReportManagement.HierarchyUsage usage) => default;
        public System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> GetPropertiesNeededForQuery(global::FPMXLClient.ReportManagement.IDynamicReport rep) => default;
        public dynamic GetReportAndDependencies(global::FPMXLClient.ReportManagement.IDynamicReport report) => default;
        public System.Collections.Generic.Stack<string> GetReportAndDependenciesSharingColumnHeaders(global::FPMXLClient.ReportManagement.IDynamicReport report) => default;
        public System.Collections.Generic.Stack<string> GetReportAndDependenciesSharingRowHeaders(global::FPMXLClient.ReportManagement.IDynamicReport report) => default;
        public string GetReportList(string activeReportForInputID, object iD) => default;
        public System.Collections.Generic.List<string> GetReportList() => new System.Collections.Generic.List<string>();
        public dynamic GetReportOwner(object column, object reportIdent) => default;
        public int GetReportsCount() => default;
        public System.Collections.Generic.List<string> GetReportsUsingConnection(global::FPMXLClient.Common.ConnectionDescriptor descriptor, bool arg1) => default;
        public System.Collections.Generic.List<global::FPMXLClient.ReportManagement.IDynamicReport> GetReportsUsingSameApplication(object arg0, object applicationName) => default;
        public dynamic GetReportTopLimit(object reportIdent) => default;
        public bool HasAnActiveReport() => default;
        public static bool HasRefreshRepport(object reportImpacted) => default;
        public bool HasRefreshRepport() => default;
        public bool HasReport(object activeReportForInputID) => default;
        public bool HasSlaveReports(global::FPMXLClient.ReportManagement.IDynamicReport report, bool arg1) => default;
        public void InsertMembersOnActiveReport(object selectionResult, object replace, object insertInPlace) { }
        public static bool IsAConnectionDescriptorSerializedString(string strOleObj) => default;
        public bool IsAnIndependantReport(global::FPMXLClient.ReportManagement.IDynamicReport currentReport) => default;
        public static bool IsAReportManagerSerialization(string strOleObj) => default;
        public bool IsDimensionUsedByDependantsInAxis(object rpDimension, string reportIdent, object othersUsageFirstElement) => default;
        public bool IsHierarchyUsedByDependantsInAxis(object hierarchy, string reportIdent, object othersUsageFirstElement) => default;
        public void LoadAllReports(bool arg0) { }
        public static void LoadBoxHide() { }
        public static void LoadBoxShow(string arg0) { }
        public void LoadConnectionDescriptors(object arg0) { }
        public static event System.EventHandler<global::FPMXLClient.Common.CustomEventArgs.LoadBoxEventArgs> LoadingUIHide;
        public static event System.EventHandler<global::FPMXLClient.Common.CustomEventArgs.LoadBoxEventArgs> LoadingUIShow;
        public dynamic LoadReport(object activeReportForInputID) => default;
        public dynamic LoadReport(string arg0, bool arg1) => default;
        public dynamic LoadReport(object reportIdent, bool arg1, out System.Collections.Generic.List<string> otherReportsReloaded) { otherReportsReloaded = default; return default; }
        public dynamic PersistHelper { get; set; }
        public void ProcessPrintAreas() { }
        public void ProcessSpecialPaste(global::FPMXLClient.ReportManagement.DynamicReport drep, global::FPMXLClient.Common.ConnectionDescriptor copiedConnectionDescriptor) { }
        public void RefreshAllReports(bool arg0, bool arg1) { }
        public void RefreshNewReport(object reportFPM) { }
        public void RefreshReport(object reportImpacted) { }
        public void RefreshSubReport(global::FPMXLClient.ReportManagement.DynamicReport resultDynReport, global::FPMXLClient.ReportManagement.IDynamicReport reportImpacted) { }
        public void RemoveReportConnectionDescriptor(object reportIdentToDelete) { }
        public void RemoveReportSubmission(object reportIdentToDelete) { }
        public bool ReportHasCustomMembers(global::FPMXLClient.ReportManagement.IDynamicReport report) => default;
        public bool ReportHasEmptyAxis(global::FPMXLClient.ReportManagement.IDynamicReport report) => default;
        public void SaveReport(object report, bool arg1) { }
        public void SaveReportIdList(global::FPMXLClient.ReportManagement.DynamicReport reportFPM) { }
        public void UpdateConnectedReport(object reportTarget) { }
        public void UpdatePrintAreas() { }
    }
}
