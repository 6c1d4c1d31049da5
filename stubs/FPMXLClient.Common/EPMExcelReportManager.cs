// Stand-in for FPMXLClient.Common.EPMExcelReportManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class EPMExcelReportManager
    {
        public void AddReadOnlyRanges(string reportID, object[] rangesParameter) { }
        public global::FPMXLClient.OlapUtilities.Dimension CheckIfTheReportCanBeUpdateWithDimension(global::FPMXLClient.ReportManagement.IDynamicReport dynamicReport, object arg1, object arg2, object arg3, out string objectDescription) { objectDescription = default; return default; }
        public global::FPMXLClient.OlapUtilities.Hierarchy CheckIfTheReportCanBeUpdateWithHierarchy(global::FPMXLClient.ReportManagement.IDynamicReport dynamicReport, object arg1, object arg2, object arg3, out string objectDescription) { objectDescription = default; return default; }
        public bool CheckReportCreation(object activeReportID, global::Microsoft.Office.Interop.Excel._Worksheet worksheet) => default;
        public void EnsureDependencyLoading(global::FPMXLClient.ReportManagement.IDynamicReport report) { }
        public void FormatCellDataMembers(string key, object info) { }
        public dynamic GetActiveReportConnectionDescriptor() => default;
        public dynamic GetDynamicReport(object arg0) => default;
        public static dynamic GetReadOnlyMembersByDimension(object readOnlyDataFilteringInfo) => default;
        public dynamic GetReportAndDependenciesSharingRowHeaders(global::FPMXLClient.ReportManagement.IDynamicReport report) => default;
        public bool GetReportAndTuple(global::Microsoft.Office.Interop.Excel.Range cell, out global::FPMXLClient.ReportManagement.IReport report, out global::FPMXLClient.Common.EpmTuple activeTuple) { report = default; activeTuple = default; return default; }
        public string GetReportApplicationName(object activeReportID) => default;
        public global::FPMXLClient.Office.ExcelReportInformationToFormat GetReportInformationToFormat(string key) => default;
        public System.Collections.Generic.List<string> GetReportList() => default;
        public System.Collections.Generic.IEnumerable<global::FPMXLClient.ReportManagement.IDynamicReport> GetReports() => default;
        public bool HasAnActiveReport() => default;
        public bool HasLockeableReport() => default;
        public bool HasReport(object arg0) => default;
        public bool HasReport() => default;
        public void InputRange(global::FPMXLClient.ReportManagement.IDynamicReport report, global::Microsoft.Office.Interop.Excel.Range target) { }
        public void LoadAllReports(bool arg0) { }
        public dynamic LoadReport(object activeReportID) => default;
        public void RefreshAllReports(bool arg0, bool arg1) { }
        public void RefreshReport(object reportToCalculate) { }
        public void ResetSheetReportForReportIdentList(System.Collections.Generic.List<string> reportList) { }
        public void ResetSheetReports() { }
        public void SaveReport(global::FPMXLClient.ReportManagement.IDynamicReport report, bool arg1) { }
    }
}
