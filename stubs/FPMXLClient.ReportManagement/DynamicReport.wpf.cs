// Stand-in for FPMXLClient.ReportManagement.DynamicReport, part of a library of the product that the repository does not hold.
// The IDynamicReport members that the other parts do not declare: settable ones keep their value, the others answer
// the report's own member of that name or a neutral value.
using System;
using System.Linq;

namespace FPMXLClient.ReportManagement
{
    public partial class DynamicReport : IDynamicReport
    {
        private bool _iDynamicReportForceBasicWrite;
        private global::FPMXLClient.Common.IAxis _iDynamicReportIAcrossAxis;
        private global::FPMXLClient.Common.IAxis _iDynamicReportIDownAxis;
        private bool _iDynamicReportIsPerformingExpandOrCollapseOnCol;
        private bool _iDynamicReportIsPerformingExpandOrCollapseOnRow;

        void IDynamicReport.ClearDynamicSelectionBackup() { }
        dynamic IDynamicReport.DisaggregationInfo => default;
        // The property whose value a dimension's members show in the report (their caption when none is set).
        private readonly System.Collections.Generic.Dictionary<global::FPMXLClient.OlapUtilities.Dimension, global::FPMXLClient.OlapUtilities.Property> _displayPropertiesByDimension = new System.Collections.Generic.Dictionary<global::FPMXLClient.OlapUtilities.Dimension, global::FPMXLClient.OlapUtilities.Property>();
        dynamic IDynamicReport.DisplayPropertiesByDimension => _displayPropertiesByDimension;
        private string DisplayName(global::FPMXLClient.OlapUtilities.Member member) =>
            member.Dimension is global::FPMXLClient.OlapUtilities.Dimension dimension && _displayPropertiesByDimension.TryGetValue(dimension, out var property)
                ? System.Convert.ToString(member.GetPropertyValue(property, OlapApplication), System.Globalization.CultureInfo.InvariantCulture) : member.Caption ?? member.ID;
        bool IDynamicReport.ForceBasicWrite { get => _iDynamicReportForceBasicWrite; set => _iDynamicReportForceBasicWrite = value; }
        System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Dimension> IDynamicReport.GetDimensionListFromAxis(bool arg0, bool arg1, bool arg2) => DimensionsOnAxes(arg0, arg1, arg2);
        System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Dimension> IDynamicReport.GetDimensionListFromAxis(bool arg0, bool arg1, bool arg2, bool arg3) => DimensionsOnAxes(arg0, arg1, arg2);
        dynamic IDynamicReport.GetDimensionProperty(object dimension) => default;
        dynamic IDynamicReport.GetHierarchieListFromAxis(bool arg0, bool arg1, bool arg2) => default;
        dynamic IDynamicReport.GetMembersByExpand(global::FPMXLClient.OlapUtilities.Member referenceMember, bool totalBefore) => default;
        // The page-axis header that lies on the cell; null when none does.
        global::FPMXLClient.Common.Header IDynamicReport.GetPageHeader(Cell cell) =>
            cell == null ? null : FilterAxis.Find(h => h.Cell != null && h.Cell.GetRow() == cell.GetRow() && h.Cell.GetCol() == cell.GetCol());
        // The report's definition XML (its name, rows, columns and page axis), the one that a report is made from again.
        string IDynamicReport.GetXMLDefinition(global::Microsoft.Office.Interop.Excel._Worksheet activeWorksheet, object arg1, object arg2, string dimensionsSelection)
        {
            IDynamicReport report = this;
            var definition = new ReportDefinition.ReportDefinition { reportName = Name, reportAxes = new ReportDefinition.ReportDefinition.reportAxesType { report.GetAxisDefinition(true, false), report.GetAxisDefinition(false, false) } };
            if (FilterAxis.Count > 0)
                definition.reportAxes.Add(report.GetFilterAxisDefinition());
            var xml = new System.Text.StringBuilder();
            using (var writer = System.Xml.XmlWriter.Create(xml))
                new System.Xml.Serialization.XmlSerializer(typeof(ReportDefinition.ReportDefinition)).Serialize(writer, definition);
            return xml.ToString();
        }
        bool IDynamicReport.HasSameDefAndPos(System.Collections.Generic.List<global::FPMXLClient.Common.Header> reportFilterAxisDefinition, System.Collections.Generic.List<global::FPMXLClient.Common.AxisTupleInfo> reportDownAxisDefinition, Cell reportDownTopLeft, System.Collections.Generic.List<global::FPMXLClient.Common.AxisTupleInfo> reportAcrossAxisDefinition, Cell reportAcrossTopLeft) => default;
        bool IDynamicReport.HasSorting => (SortingInfo as global::FPMXLClient.OlapUtilities.SortingInfo)?.UseSortingInfo == true;
        global::FPMXLClient.Common.IAxis IDynamicReport.IAcrossAxis { get => _iDynamicReportIAcrossAxis; set => _iDynamicReportIAcrossAxis = value; }
        global::FPMXLClient.Common.IAxis IDynamicReport.IDownAxis { get => _iDynamicReportIDownAxis; set => _iDynamicReportIDownAxis = value; }
        bool IDynamicReport.IsBpcReport() => default;
        bool IDynamicReport.IsDownAxisOnTheRight() => default;
        // Whether the member is the one laid out at that cell of the column axis (true) or of the row axis (false); null elsewhere.
        System.Nullable<bool> IDynamicReport.IsMemberOnAcrossAxis(global::Microsoft.Office.Interop.Excel.Range target, object member) =>
            !IsOnSheet(target) || !(member is global::FPMXLClient.OlapUtilities.Member given) ? null
            : AcrossAxis.GetMemberAt(new Cell(target.Row, target.Column))?.ID == given.ID ? true
            : DownAxis.GetMemberAt(new Cell(target.Row, target.Column))?.ID == given.ID ? false : (bool?)null;
        bool IDynamicReport.IsPerformingExpandOrCollapseOnCol { get => _iDynamicReportIsPerformingExpandOrCollapseOnCol; set => _iDynamicReportIsPerformingExpandOrCollapseOnCol = value; }
        bool IDynamicReport.IsPerformingExpandOrCollapseOnRow { get => _iDynamicReportIsPerformingExpandOrCollapseOnRow; set => _iDynamicReportIsPerformingExpandOrCollapseOnRow = value; }
        bool IDynamicReport.IsRangeOnPageHeader(global::Microsoft.Office.Interop.Excel.Range range) => default;
        bool IDynamicReport.IsUsingOnlyCurrentViewMembers() => default;
        dynamic IDynamicReport.NameWithVersion => default;
        void IDynamicReport.PerformCompletion(global::FPMXLClient.OlapUtilities.Member member, global::FPMXLClient.OlapUtilities.Hierarchy activeHierarchy, global::Microsoft.Office.Interop.Excel.Range rangeToTest, bool hideHiers, string reportListResult) { }
        void IDynamicReport.RemoveCustomMemberReference(global::FPMXLClient.OlapUtilities.CustomMember cmToRemove) { }
        // A report that takes members from cells is scanned again when a cell changes that a formula depends on.
        bool IDynamicReport.RequireSheetScanning() => DownAxis.MembersDefinition.Concat(AcrossAxis.MembersDefinition).SelectMany(t => t.AxisTupleMembers).Any(c => !string.IsNullOrEmpty(c.cellReference));
        global::FPMXLClient.Common.ConnectionDescriptor IDynamicReport.ConnectionDescriptor { get => ConnectionDescriptor; }
        dynamic IDynamicReport.FilteringInfo { get => FilteringInfo; set => FilteringInfo = value; }
        global::FPMXLClient.OlapUtilities.Member IDynamicReport.KeyDateDisplay() => KeyDateDisplay();
        string IDynamicReport.PageAxisOwner { get => PageAxisOwner; set => PageAxisOwner = value; }
        dynamic IDynamicReport.RankingInfo { get => RankingInfo; set => RankingInfo = value; }
        dynamic IDynamicReport.ReadOnlyDataFilteringInfo { get => ReadOnlyDataFilteringInfo; set => ReadOnlyDataFilteringInfo = value; }
    }
}
