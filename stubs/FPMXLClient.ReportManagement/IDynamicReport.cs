// Stand-in for FPMXLClient.ReportManagement.IDynamicReport, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial interface IDynamicReport
    {
        Axis AcrossAxis { get; }
        string AcrossAxisOwner { get; set; }
        string ApplicationName { get; }
        dynamic BasicClone(bool arg0, bool arg1, bool arg2);
        void CheckReportValidity();
        void CheckDynamicSelectionBackup();
        void ClearDynamicSelectionBackup();
        object Clone();
        global::FPMXLClient.Common.ConnectionDescriptor ConnectionDescriptor { get; }
        string CreateLocalMember(global::Microsoft.Office.Interop.Excel.Range range, bool isColFormula, string captionToLookForBestRange, object localMemberAsCellPosition);
        dynamic DisaggregationInfo { get; }
        dynamic DisplayPropertiesByDimension { get; }
        Axis DownAxis { get; }
        string DownAxisOwner { get; set; }
        global::FPMXLClient.OlapUtilities.DynamicFilteringInfo DynamicFilteringInfo { get; set; }
        System.Collections.Generic.List<global::FPMXLClient.Common.Header> FilterAxis { get; set; }
        dynamic FilteringInfo { get; set; }
        bool ForceBasicWrite { get; set; }
        dynamic GetAxisDefinition(bool isRow, bool tupleMode);
        global::FPMXLClient.OlapUtilities.CustomMember GetCustomMemberCandidateForConversion(global::Microsoft.Office.Interop.Excel.Range range, global::FPMXLClient.Common.LocalMember localMember);
        dynamic GetDataRange();
        System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Dimension> GetDimensionListFromAxis(bool arg0, bool arg1, bool arg2);
        System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Dimension> GetDimensionListFromAxis(bool arg0, bool arg1, bool arg2, bool arg3);
        dynamic GetDimensionProperty(object dimension);
        dynamic GetFilterAxisDefinition();
        dynamic GetHierarchieListFromAxis(bool arg0, bool arg1, bool arg2);
        dynamic GetMembersByExpand(global::FPMXLClient.OlapUtilities.Member referenceMember, bool totalBefore);
        global::FPMXLClient.Common.Header GetPageHeader(Cell cell);
        string GetSerialisation();
        SheetReport GetSheetReport();
        string GetXMLDefinition(global::Microsoft.Office.Interop.Excel._Worksheet activeWorksheet, object arg1, object arg2, string dimensionsSelection);
        bool HasSameDefAndPos(System.Collections.Generic.List<global::FPMXLClient.Common.Header> reportFilterAxisDefinition, System.Collections.Generic.List<global::FPMXLClient.Common.AxisTupleInfo> reportDownAxisDefinition, Cell reportDownTopLeft, System.Collections.Generic.List<global::FPMXLClient.Common.AxisTupleInfo> reportAcrossAxisDefinition, Cell reportAcrossTopLeft);
        bool HasSorting { get; }
        System.Collections.Generic.List<global::FPMXLClient.Common.HotShape> HotShapeList { get; }
        global::FPMXLClient.Common.IAxis IAcrossAxis { get; set; }
        global::FPMXLClient.Common.IAxis IDownAxis { get; set; }
        global::FPMXLClient.OlapUtilities.InserteableMembersFilteringInfo InserteableMembersFilteringInfo { get; set; }
        bool IsBpcReport();
        bool IsDownAxisOnTheRight();
        System.Nullable<bool> IsMemberOnAcrossAxis(global::Microsoft.Office.Interop.Excel.Range target, object member);
        bool IsOnLocalMember(global::Microsoft.Office.Interop.Excel.Range target);
        bool IsOnPageHeader(object memberSelect);
        bool IsOnReport(global::Microsoft.Office.Interop.Excel.Range curr);
        bool IsOnReportDataCells(global::Microsoft.Office.Interop.Excel.Range target);
        bool IsOnReportEx(global::Microsoft.Office.Interop.Excel.Range currPrec);
        bool IsPerformingExpandOrCollapseOnCol { get; set; }
        bool IsPerformingExpandOrCollapseOnRow { get; set; }
        bool IsRangeOnPageHeader(global::Microsoft.Office.Interop.Excel.Range range);
        bool IsUsingOnlyCurrentViewMembers();
        void KeepOrEliminate(bool keep, global::Microsoft.Office.Interop.Excel.Range target, global::Microsoft.Office.Interop.Excel.Worksheet activeSheet);
        string KeyDate { get; set; }
        global::FPMXLClient.OlapUtilities.Member KeyDateDisplay();
        System.Collections.Generic.Dictionary<string, global::FPMXLClient.Common.LocalMember> LocalMembers { get; set; }
        global::FPMXLClient.Connection.MemberCaptionCustomizationInfo MemberCaptionCustomizationInfo { get; set; }
        string Name { get; set; }
        void GenerateSerializationInfo();
        dynamic NameWithVersion { get; }
        dynamic OfficeDocument { get; }
        int OffsetColumn { get; set; }
        int OffsetRow { get; set; }
        global::FPMXLClient.OlapUtilities.OlapApplication OlapApplication { get; }
        string PageAxisOwner { get; set; }
        void PerformCompletion(global::FPMXLClient.OlapUtilities.Member member, global::FPMXLClient.OlapUtilities.Hierarchy activeHierarchy, global::Microsoft.Office.Interop.Excel.Range rangeToTest, bool hideHiers, string reportListResult);
        dynamic RankingInfo { get; set; }
        dynamic ReadOnlyDataFilteringInfo { get; set; }
        void RemoveCustomMemberReference(global::FPMXLClient.OlapUtilities.CustomMember cmToRemove);
        string ReplaceLocalMemberToCustomMember(global::Microsoft.Office.Interop.Excel.Range range, global::FPMXLClient.OlapUtilities.CustomMember customMember, global::FPMXLClient.Common.LocalMember localMember);
        string ReportIdent { get; }
        ReportOptions ReportOptions { get; set; }
        dynamic ReportResults { get; }
        bool RequireSheetScanning();
        void ResetSheetReport();
        void Save();
        dynamic SortingInfo { get; set; }
        dynamic UpdateLocalMember(global::FPMXLClient.Common.LocalMember localMember, global::Microsoft.Office.Interop.Excel.Range range, bool isColFormula);
        bool ZoomIn(System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<global::Microsoft.Office.Interop.Excel.Range, global::FPMXLClient.OlapUtilities.Member>> cellsToExpand);
    }
}
