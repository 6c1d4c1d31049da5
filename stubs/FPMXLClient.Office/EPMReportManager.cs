// Stand-in for FPMXLClient.Office.EPMReportManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values. The reports themselves
// are kept by EPMReportManager.engine.cs.
using System;

namespace FPMXLClient.Office
{
    public partial class EPMReportManager
    {
        public bool AreBothAxisUsedByAnotherReport(string reportIdentC, string reportIdentR) => default;
        public global::FPMXLClient.OlapUtilities.Dimension CheckIfTheReportCanBeUpdateWithDimension(global::FPMXLClient.ReportManagement.IDynamicReport dynamicReport, System.Collections.Generic.IEnumerable<dynamic> arg1, System.Collections.Generic.IEnumerable<dynamic> arg2, System.Collections.Generic.IEnumerable<dynamic> arg3, out string dimensionOwnerName) { dimensionOwnerName = default; return default; }
        public global::FPMXLClient.OlapUtilities.Hierarchy CheckIfTheReportCanBeUpdateWithHierarchy(global::FPMXLClient.ReportManagement.IDynamicReport dynamicReport, System.Collections.Generic.IEnumerable<dynamic> arg1, System.Collections.Generic.IEnumerable<dynamic> arg2, System.Collections.Generic.IEnumerable<dynamic> arg3, out string hierarchyOwnerName) { hierarchyOwnerName = default; return default; }
        public System.Collections.Generic.List<global::FPMXLClient.ReportManagement.IDynamicReport> ConnectedReports { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.ReportManagement.IDynamicReport>();
        public void EnsureDependencyLoading(object arg0) { }
        public System.Collections.Generic.List<global::FPMXLClient.ReportManagement.IDynamicReport> GetAllConnectedReports() => ConnectedReports;
        public dynamic GetAllDynamicReports() => ConnectedReports.FindAll(r => r is global::FPMXLClient.ReportManagement.DynamicReport);
        public System.Collections.Generic.List<string> GetDependentReportList(string reportId) => new System.Collections.Generic.List<string>();
        public System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Dimension> GetDimensionsUsedByReportInAxis(object reportIdent, global::FPMXLClient.ReportManagement.HierarchyUsage usage) => default;
        public System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Hierarchy> GetHierarchiesUsedByReportInAxis(object reportIdent, global::FPMXLClient.ReportManagement.HierarchyUsage usage) => default;
        public System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> GetPropertiesNeededForQuery(global::FPMXLClient.ReportManagement.IDynamicReport rep) => default;
        // A report depends on no other report here (no report shares its axes): the report alone.
        public System.Collections.Generic.List<string> GetReportAndDependencies(global::FPMXLClient.ReportManagement.IDynamicReport report) => report == null ? new System.Collections.Generic.List<string>() : new System.Collections.Generic.List<string> { report.ReportIdent };
        public System.Collections.Generic.Stack<string> GetReportAndDependenciesSharingColumnHeaders(global::FPMXLClient.ReportManagement.IDynamicReport report) => new System.Collections.Generic.Stack<string>(GetReportAndDependencies(report));
        public System.Collections.Generic.Stack<string> GetReportAndDependenciesSharingRowHeaders(global::FPMXLClient.ReportManagement.IDynamicReport report) => new System.Collections.Generic.Stack<string>(GetReportAndDependencies(report));
        // The reports that a member recognized for the active report belongs to: that report alone (no report shares its axes).
        public string GetReportList(string activeReportForInputID, object iD) => activeReportForInputID ?? string.Empty;
        public dynamic GetReportOwner(object column, object reportIdent) => default;
        public System.Collections.Generic.List<global::FPMXLClient.ReportManagement.IDynamicReport> GetReportsUsingSameApplication(object arg0, object applicationName) => ConnectedReports.FindAll(r => string.Equals(r.ApplicationName, applicationName as string, System.StringComparison.OrdinalIgnoreCase));
        public dynamic GetReportTopLimit(object reportIdent) => default;
        public bool HasSlaveReports(global::FPMXLClient.ReportManagement.IDynamicReport report, bool arg1) => default;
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
        public dynamic PersistHelper { get; set; }
        public void ProcessPrintAreas() { }
        public void RefreshSubReport(global::FPMXLClient.ReportManagement.DynamicReport resultDynReport, global::FPMXLClient.ReportManagement.IDynamicReport reportImpacted) { }
        public void RemoveReportConnectionDescriptor(object reportIdentToDelete) { }
        public void RemoveReportSubmission(object reportIdentToDelete) { }
        public bool ReportHasCustomMembers(global::FPMXLClient.ReportManagement.IDynamicReport report) => default;
        public bool ReportHasEmptyAxis(global::FPMXLClient.ReportManagement.IDynamicReport report) => default;
        public void SaveReportIdList(global::FPMXLClient.ReportManagement.DynamicReport reportFPM) { }
        public void UpdatePrintAreas() { }
    }
}
