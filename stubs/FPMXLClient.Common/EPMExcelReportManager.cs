// Stand-in for FPMXLClient.Common.EPMExcelReportManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; the reports of the sheet are the ones its base (EPMReportManager) keeps. The ranges that
// EPMReadOnlyData hands over while a submit runs are kept by report until the next submit; the submit sends no cell of them.
using System;
using System.Collections.Generic;
using System.Linq;
using Range = global::Microsoft.Office.Interop.Excel.Range;

namespace FPMXLClient.Common
{
    public partial class EPMExcelReportManager
    {
        private readonly Dictionary<string, List<Range>> _readOnlyRanges = new Dictionary<string, List<Range>>(StringComparer.OrdinalIgnoreCase);
        public void AddReadOnlyRanges(string reportID, object[] rangesParameter)
        {
            if (!_readOnlyRanges.TryGetValue(reportID, out var ranges))
                _readOnlyRanges[reportID] = ranges = new List<Range>();
            ranges.AddRange(rangesParameter.OfType<Range>());
        }
        internal void ClearReadOnlyRanges() => _readOnlyRanges.Clear();
        // Whether the cell lies in a range that EPMReadOnlyData made read-only for the report.
        internal bool IsInReadOnlyRange(string reportID, Range cell) => _readOnlyRanges.TryGetValue(reportID, out var ranges) && ranges.Any(r =>
            ReferenceEquals(r.Worksheet, cell.Worksheet) && cell.Row >= r.Row && cell.Row < r.Row + r.Rows.Count && cell.Column >= r.Column && cell.Column < r.Column + r.Columns.Count);
        public global::FPMXLClient.OlapUtilities.Dimension CheckIfTheReportCanBeUpdateWithDimension(global::FPMXLClient.ReportManagement.IDynamicReport dynamicReport, object arg1, object arg2, object arg3, out string objectDescription) { objectDescription = default; return default; }
        public global::FPMXLClient.OlapUtilities.Hierarchy CheckIfTheReportCanBeUpdateWithHierarchy(global::FPMXLClient.ReportManagement.IDynamicReport dynamicReport, object arg1, object arg2, object arg3, out string objectDescription) { objectDescription = default; return default; }
        public void EnsureDependencyLoading(global::FPMXLClient.ReportManagement.IDynamicReport report) { }
        public void FormatCellDataMembers(string key, object info) { }
        public dynamic GetActiveReportConnectionDescriptor() => (GetActiveReport() as global::FPMXLClient.ReportManagement.IDynamicReport)?.ConnectionDescriptor;
        public static dynamic GetReadOnlyMembersByDimension(object readOnlyDataFilteringInfo) => (readOnlyDataFilteringInfo as global::FPMXLClient.Connection.ReadOnlyMembersFilteringInfo)?.MembersByDimension;
        public string GetReportApplicationName(object activeReportID) => (LoadReport(activeReportID) as global::FPMXLClient.ReportManagement.IDynamicReport)?.ApplicationName;
        public global::FPMXLClient.Office.ExcelReportInformationToFormat GetReportInformationToFormat(string key) => default;
        public System.Collections.Generic.IEnumerable<global::FPMXLClient.ReportManagement.IDynamicReport> GetReports() => ConnectedReports;
        public bool HasLockeableReport() => ConnectedReports.Count > 0;
        public bool HasReport() => ConnectedReports.Count > 0;
        public void InputRange(global::FPMXLClient.ReportManagement.IDynamicReport report, global::Microsoft.Office.Interop.Excel.Range target) { }
        public void ResetSheetReportForReportIdentList(System.Collections.Generic.List<string> reportList) => ConnectedReports.FindAll(r => reportList.Contains(r.ReportIdent)).ForEach(r => r.ResetSheetReport());
        public void ResetSheetReports() => ConnectedReports.ForEach(r => r.ResetSheetReport());
    }
}
