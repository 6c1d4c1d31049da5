// Stand-in for FPMXLClient.Persistence.UserPreferenceHelperBase, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Persistence
{
    public partial class UserPreferenceHelperBase
    {
        public static bool AlwaysAutoUpdateCharts { get; set; }
        public static bool AutomaticRefresh { get; set; }
        public static bool AutoUpdateWarning { get; set; }
        public static string BOEServer { get; set; }
        public static bool CollapseTreeviewByDefault { get; set; }
        public static bool ContextDirectTyping { get; set; }
        public static void Copy(string sRecordingPackagePath) { }
        public static bool CreateStyleForUnrecognizedMembers { get; set; }
        public static dynamic DataSourceFolders { get; set; }
        public static string DefaultConnectionId { get; set; }
        public static string DefaultForEmptyComment { get; set; }
        public static bool DeferLayoutUpdate { get; set; }
        public static bool DoNotStoreModelWarning { get; set; }
        public static bool DoubleClick { get; set; }
        public static bool ExpandCollapse { get; set; }
        public static bool HideDisaggregationWarning { get; set; }
        public static bool HideGhostConnections { get; set; }
        public static bool HideLinks { get; set; }
        public static dynamic HideMatrixSecurityWarning { get; set; }
        public static bool HideSubmitWarning { get; set; }
        public static void Init() { }
        public static string LanguageIsoCode { get; set; }
        public static bool LinkIsLocal { get; set; }
        public static void Load() { }
        public static void LoadFrom(string sPackagePath) { }
        public static bool OfflineUnprotected { get; set; }
        public static string PasswordParameter { get; set; }
        public static bool PauseRefresh { get; set; }
        public static dynamic PlanningObjectDefaultExecute { get; set; }
        public static string PortalAdress { get; set; }
        public static bool PreserveLastUserName { get; set; }
        public static bool QuickLinkInTheSameApplication { get; set; }
        public static bool RefreshOnlyDataAfterSubmit { get; set; }
        public static bool RefreshOnlyExpandedMembers { get; set; }
        public static void Save() { }
        public static void Save(bool arg0) { }
        public static dynamic SelectedTabIndexForPlanningObjectSearch { get; set; }
        public static dynamic SetHideDisaggregationWarning { get; set; }
        public static dynamic SetHideMatrixSecurityWarning { get; set; }
        public static bool ShowCurrentViewPane { get; set; }
        public static bool ShowCurrentViewVertical { get; set; }
        public static bool ShowLocalConnections { get; set; }
        public static bool ShowReportEditionPane { get; set; }
        public static bool ShowWorkbookTabWhenQuerySelectorOpens { get; set; }
        public static dynamic TopMostDialog { get; set; }
        public static bool UseDefaultQueryLayout { get; set; }
        public static bool UseEPMMemberIDInEVFomulas { get; set; }
        public static string UserNameParameter { get; set; }
        public static event System.EventHandler UserPreferencesChanged;
        public static bool VisibilityCollaborationAll { get; set; }
        public static bool VisibilityDataAnalysisAll { get; set; }
        public static bool VisibilityDataManager { get; set; }
        public static bool VisibilityReportAndAnalysisOpenSave { get; set; }
        public static bool VisibilitySubmitDataAll { get; set; }
        public static bool VisibilityToolsCustomMembers { get; set; }
        public static bool VisibilityToolsOfflineMode { get; set; }
        public static bool VisibilityToolsQuickLinks { get; set; }
        public static bool VisibilityUndo { get; set; }
        public static bool WpfUseSofwareRendering { get; set; }
        public static dynamic LastUserName { get; set; }
    }
}
