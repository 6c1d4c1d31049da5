// Stand-in for FPMXLClient.ReportManagement.DynamicReport, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them. A report is made with its id, connection and
// application, and two empty axes; the engine (EPMReportManager) lays out and keeps it.
using System;
using System.Linq;

namespace FPMXLClient.ReportManagement
{
    public partial class DynamicReport
    {
        public DynamicReport(global::FPMXLClient.Common.IPersistHelper persistHelper, global::FPMXLClient.Common.ConnectionDescriptor connDescriptor, string ident, global::FPMXLClient.OlapUtilities.OlapApplication app) : this()
        {
            PersistHelper = persistHelper;
            ConnectionDescriptor = connDescriptor;
            ReportIdent = ident;
            OlapApplication = app;
            ReadOnlyDataFilteringInfo = new global::FPMXLClient.Connection.ReadOnlyMembersFilteringInfo(app);
            ApplicationName = app?.ApplicationName ?? connDescriptor?.GetApplicationName();
            Name = GenerateReportName(ident);
        }
        public DynamicReport()
        {
            AcrossAxis = new Axis { Report = this };
            DownAxis = new Axis { Report = this, IsDownAxis = true };
            ReportOptions = new ReportOptions();
            ReadOnlyDataFilteringInfo = new global::FPMXLClient.Connection.ReadOnlyMembersFilteringInfo(null);
            LocalMembers = new System.Collections.Generic.Dictionary<string, global::FPMXLClient.Common.LocalMember>();
            IsValidDefinition = IsValidRowDefinition = IsValidColumnDefinition = true;
        }
        public global::FPMXLClient.Common.IPersistHelper PersistHelper { get; set; }
        public Axis AcrossAxis { get; set; }
        public string AcrossAxisOwner { get; set; }
        public string ApplicationName { get; set; }
        public void CheckReportValidity() { }
        public void CheckDynamicSelectionBackup() { }
        public global::FPMXLClient.Common.ConnectionDescriptor ConnectionDescriptor { get; set; }
        public Axis DownAxis { get; set; }
        public string DownAxisOwner { get; set; }
        public global::FPMXLClient.OlapUtilities.DynamicFilteringInfo DynamicFilteringInfo { get; set; }
        public System.Collections.Generic.List<global::FPMXLClient.Common.Header> FilterAxis { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.Common.Header>();
        public global::FPMXLClient.OlapUtilities.FilteringInfo FilteringInfo { get; set; }
        public static string GenerateReportName(string ident) => "Report " + ident;
        public static dynamic GetNewLocalMemberIdent(System.Collections.Generic.List<global::FPMXLClient.Common.LocalMember> arg0) => default;
        // The report as the last scan of its sheet found it; a scan is made when there is none since the last reset.
        private SheetReport _sheetReport;
        public SheetReport GetSheetReport() => _sheetReport ?? (_sheetReport = new SheetReport(this, Document as global::Microsoft.Office.Interop.Excel._Worksheet));
        public System.Collections.Generic.List<global::FPMXLClient.Common.Header> HiddenFilterAxis { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.Common.Header>();
        public static event EventHandler HierarchyMappingRequested;
        public System.Collections.Generic.List<global::FPMXLClient.Common.HotShape> HotShapeList { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.Common.HotShape>();
        public global::FPMXLClient.OlapUtilities.InserteableMembersFilteringInfo InserteableMembersFilteringInfo { get; set; }
        public static bool IsADynamicReportByteArray(byte[] byteOleObj) => default;
        // A report of input cells: one of its data cells at least is input-ready.
        public bool IsDataEntryReport => ReportResults is ReportResult results && results.Data is ReportResult.CellStates states
            && Enumerable.Range(0, DataRowCount).Any(r => Enumerable.Range(0, DataColumnCount).Any(c => states.GetCellInputableState(r, c) == true));
        public bool IsSharing { get; set; }
        public bool IsSubReport { get; set; }
        public bool IsValidColumnDefinition { get; set; }
        public bool IsValidDefinition { get; set; }
        public bool IsValidRowDefinition { get; set; }
        public string KeyDate { get; set; }
        public dynamic KeyDateDisplay() => default;
        public System.Collections.Generic.Dictionary<string, global::FPMXLClient.Common.LocalMember> LocalMembers { get; set; }
        public global::FPMXLClient.Connection.MemberCaptionCustomizationInfo MemberCaptionCustomizationInfo { get; set; }
        public string Name { get; set; }
        public int OffsetColumn { get; set; }
        public int OffsetRow { get; set; }
        public dynamic OlapApplication { get; set; }
        public dynamic PageAxisOwner { get; set; }
        public global::FPMXLClient.OlapUtilities.RankingInfo RankingInfo { get; set; }
        public global::FPMXLClient.Connection.ReadOnlyMembersFilteringInfo ReadOnlyDataFilteringInfo { get; set; }
        public string ReportIdent { get; set; }
        public ReportOptions ReportOptions { get; set; }
        public dynamic ReportResults { get; set; }
        public void ResetSheetReport() => _sheetReport = null;
        public static bool ReuseTopLeft { get; set; }
        public void Save() { }
        public dynamic SortingInfo { get; set; }
    }
}
