// Stand-in for FPMXLClient.Persistence.UserPreferenceHelperBase, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses. Each preference is kept by UserPreferenceStore (an XML file of name/value pairs in the
// user's application-data folder); an unset preference answers its neutral value (menu visibilities: shown).
using System;
using System.IO;

namespace FPMXLClient.Persistence
{
    public partial class UserPreferenceHelperBase
    {
        public static bool AlwaysAutoUpdateCharts { get => UserPreferenceStore.Get("AlwaysAutoUpdateCharts", default(bool)); set => UserPreferenceStore.Set("AlwaysAutoUpdateCharts", value); }
        public static bool AutomaticRefresh { get => UserPreferenceStore.Get("AutomaticRefresh", default(bool)); set => UserPreferenceStore.Set("AutomaticRefresh", value); }
        public static bool AutoUpdateWarning { get => UserPreferenceStore.Get("AutoUpdateWarning", default(bool)); set => UserPreferenceStore.Set("AutoUpdateWarning", value); }
        public static string BOEServer { get => UserPreferenceStore.Get("BOEServer", default(string)); set => UserPreferenceStore.Set("BOEServer", value); }
        public static bool CollapseTreeviewByDefault { get => UserPreferenceStore.Get("CollapseTreeviewByDefault", default(bool)); set => UserPreferenceStore.Set("CollapseTreeviewByDefault", value); }
        public static bool ContextDirectTyping { get => UserPreferenceStore.Get("ContextDirectTyping", default(bool)); set => UserPreferenceStore.Set("ContextDirectTyping", value); }
        /// <summary>Saves the preferences, then copies their file into a folder (a recording package).</summary>
        public static void Copy(string folderPath)
        {
            UserPreferenceStore.Save();
            Directory.CreateDirectory(folderPath);
            File.Copy(UserPreferenceStore.FilePath, Path.Combine(folderPath, UserPreferenceStore.FileName), true);
        }
        public static bool CreateStyleForUnrecognizedMembers { get => UserPreferenceStore.Get("CreateStyleForUnrecognizedMembers", default(bool)); set => UserPreferenceStore.Set("CreateStyleForUnrecognizedMembers", value); }
        public static System.Collections.Generic.List<string> DataSourceFolders { get => UserPreferenceStore.Get("DataSourceFolders", new System.Collections.Generic.List<string>()); set => UserPreferenceStore.Set("DataSourceFolders", value); }
        public static string DefaultConnectionId { get => UserPreferenceStore.Get("DefaultConnectionId", default(string)); set => UserPreferenceStore.Set("DefaultConnectionId", value); }
        public static string DefaultForEmptyComment { get => UserPreferenceStore.Get("DefaultForEmptyComment", default(string)); set => UserPreferenceStore.Set("DefaultForEmptyComment", value); }
        public static bool DeferLayoutUpdate { get => UserPreferenceStore.Get("DeferLayoutUpdate", default(bool)); set => UserPreferenceStore.Set("DeferLayoutUpdate", value); }
        public static bool DoNotStoreModelWarning { get => UserPreferenceStore.Get("DoNotStoreModelWarning", default(bool)); set => UserPreferenceStore.Set("DoNotStoreModelWarning", value); }
        public static bool DoubleClick { get => UserPreferenceStore.Get("DoubleClick", default(bool)); set => UserPreferenceStore.Set("DoubleClick", value); }
        public static bool ExpandCollapse { get => UserPreferenceStore.Get("ExpandCollapse", default(bool)); set => UserPreferenceStore.Set("ExpandCollapse", value); }
        public static bool HideDisaggregationWarning { get => UserPreferenceStore.Get("HideDisaggregationWarning", default(bool)); set => UserPreferenceStore.Set("HideDisaggregationWarning", value); }
        public static bool HideGhostConnections { get => UserPreferenceStore.Get("HideGhostConnections", default(bool)); set => UserPreferenceStore.Set("HideGhostConnections", value); }
        public static bool HideLinks { get => UserPreferenceStore.Get("HideLinks", default(bool)); set => UserPreferenceStore.Set("HideLinks", value); }
        public static bool HideMatrixSecurityWarning { get => UserPreferenceStore.Get("HideMatrixSecurityWarning", default(bool)); set => UserPreferenceStore.Set("HideMatrixSecurityWarning", value); }
        public static bool HideSubmitWarning { get => UserPreferenceStore.Get("HideSubmitWarning", default(bool)); set => UserPreferenceStore.Set("HideSubmitWarning", value); }
        /// <summary>Reads the user's preferences at start-up; an unreadable file leaves the neutral values.</summary>
        public static void Init()
        {
            try
            {
                UserPreferenceStore.Load();
            }
            catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException || exception is System.Xml.XmlException)
            {
                global::FPMXLClient.Logging.LogTraceHelper.Error(global::FPMXLClient.Logging.LoggingCategory.Common, exception);
            }
        }
        public static string LanguageIsoCode { get => UserPreferenceStore.Get("LanguageIsoCode", System.Globalization.CultureInfo.CurrentUICulture.Name); set => UserPreferenceStore.Set("LanguageIsoCode", value); }
        public static bool LinkIsLocal { get => UserPreferenceStore.Get("LinkIsLocal", default(bool)); set => UserPreferenceStore.Set("LinkIsLocal", value); }
        /// <summary>Reads the user's preferences again from their file.</summary>
        public static void Load()
        {
            UserPreferenceStore.Load();
        }
        /// <summary>Takes the preferences copied into a folder (a recording package) by Copy.</summary>
        public static void LoadFrom(string folderPath)
        {
            UserPreferenceStore.LoadFile(Path.Combine(folderPath, UserPreferenceStore.FileName));
            UserPreferencesChanged?.Invoke(null, EventArgs.Empty);
        }
        public static bool OfflineUnprotected { get => UserPreferenceStore.Get("OfflineUnprotected", default(bool)); set => UserPreferenceStore.Set("OfflineUnprotected", value); }
        public static string PasswordParameter { get => UserPreferenceStore.Get("PasswordParameter", default(string)); set => UserPreferenceStore.Set("PasswordParameter", value); }
        public static bool PauseRefresh { get => UserPreferenceStore.Get("PauseRefresh", default(bool)); set => UserPreferenceStore.Set("PauseRefresh", value); }
        public static string PlanningObjectDefaultExecute { get => UserPreferenceStore.Get("PlanningObjectDefaultExecute", default(string)); set => UserPreferenceStore.Set("PlanningObjectDefaultExecute", value); }
        public static string PortalAdress { get => UserPreferenceStore.Get("PortalAdress", default(string)); set => UserPreferenceStore.Set("PortalAdress", value); }
        public static bool PreserveLastUserName { get => UserPreferenceStore.Get("PreserveLastUserName", default(bool)); set => UserPreferenceStore.Set("PreserveLastUserName", value); }
        public static bool QuickLinkInTheSameApplication { get => UserPreferenceStore.Get("QuickLinkInTheSameApplication", default(bool)); set => UserPreferenceStore.Set("QuickLinkInTheSameApplication", value); }
        public static bool RefreshOnlyDataAfterSubmit { get => UserPreferenceStore.Get("RefreshOnlyDataAfterSubmit", default(bool)); set => UserPreferenceStore.Set("RefreshOnlyDataAfterSubmit", value); }
        public static bool RefreshOnlyExpandedMembers { get => UserPreferenceStore.Get("RefreshOnlyExpandedMembers", default(bool)); set => UserPreferenceStore.Set("RefreshOnlyExpandedMembers", value); }
        /// <summary>Writes the preferences to the user's file and tells the listeners of UserPreferencesChanged.</summary>
        public static void Save()
        {
            Save(true);
        }

        /// <summary>Writes the preferences to the user's file; tells the listeners of UserPreferencesChanged when asked.</summary>
        public static void Save(bool notifyChange)
        {
            UserPreferenceStore.Save();
            if (notifyChange)
            {
                UserPreferencesChanged?.Invoke(null, EventArgs.Empty);
            }
        }
        public static int SelectedTabIndexForPlanningObjectSearch { get => UserPreferenceStore.Get("SelectedTabIndexForPlanningObjectSearch", default(int)); set => UserPreferenceStore.Set("SelectedTabIndexForPlanningObjectSearch", value); }
        /// <summary>Sets HideDisaggregationWarning and saves the preferences (handed to the dialogs that offer "do not show again").</summary>
        public static Action<bool> SetHideDisaggregationWarning => value => { HideDisaggregationWarning = value; Save(); };
        /// <summary>Sets HideMatrixSecurityWarning and saves the preferences (handed to the dialogs that offer "do not show again").</summary>
        public static Action<bool> SetHideMatrixSecurityWarning => value => { HideMatrixSecurityWarning = value; Save(); };
        public static bool ShowCurrentViewPane { get => UserPreferenceStore.Get("ShowCurrentViewPane", default(bool)); set => UserPreferenceStore.Set("ShowCurrentViewPane", value); }
        public static bool ShowCurrentViewVertical { get => UserPreferenceStore.Get("ShowCurrentViewVertical", default(bool)); set => UserPreferenceStore.Set("ShowCurrentViewVertical", value); }
        public static bool ShowLocalConnections { get => UserPreferenceStore.Get("ShowLocalConnections", default(bool)); set => UserPreferenceStore.Set("ShowLocalConnections", value); }
        public static bool ShowReportEditionPane { get => UserPreferenceStore.Get("ShowReportEditionPane", default(bool)); set => UserPreferenceStore.Set("ShowReportEditionPane", value); }
        public static bool ShowWorkbookTabWhenQuerySelectorOpens { get => UserPreferenceStore.Get("ShowWorkbookTabWhenQuerySelectorOpens", default(bool)); set => UserPreferenceStore.Set("ShowWorkbookTabWhenQuerySelectorOpens", value); }
        public static bool TopMostDialog { get => UserPreferenceStore.Get("TopMostDialog", default(bool)); set => UserPreferenceStore.Set("TopMostDialog", value); }
        public static bool UseDefaultQueryLayout { get => UserPreferenceStore.Get("UseDefaultQueryLayout", default(bool)); set => UserPreferenceStore.Set("UseDefaultQueryLayout", value); }
        public static bool UseEPMMemberIDInEVFomulas { get => UserPreferenceStore.Get("UseEPMMemberIDInEVFomulas", default(bool)); set => UserPreferenceStore.Set("UseEPMMemberIDInEVFomulas", value); }
        public static string UserNameParameter { get => UserPreferenceStore.Get("UserNameParameter", default(string)); set => UserPreferenceStore.Set("UserNameParameter", value); }
        public static event System.EventHandler UserPreferencesChanged;
        public static bool VisibilityCollaborationAll { get => UserPreferenceStore.Get("VisibilityCollaborationAll", true); set => UserPreferenceStore.Set("VisibilityCollaborationAll", value); }
        public static bool VisibilityDataAnalysisAll { get => UserPreferenceStore.Get("VisibilityDataAnalysisAll", true); set => UserPreferenceStore.Set("VisibilityDataAnalysisAll", value); }
        public static bool VisibilityDataManager { get => UserPreferenceStore.Get("VisibilityDataManager", true); set => UserPreferenceStore.Set("VisibilityDataManager", value); }
        public static bool VisibilityReportAndAnalysisOpenSave { get => UserPreferenceStore.Get("VisibilityReportAndAnalysisOpenSave", true); set => UserPreferenceStore.Set("VisibilityReportAndAnalysisOpenSave", value); }
        public static bool VisibilitySubmitDataAll { get => UserPreferenceStore.Get("VisibilitySubmitDataAll", true); set => UserPreferenceStore.Set("VisibilitySubmitDataAll", value); }
        public static bool VisibilityToolsCustomMembers { get => UserPreferenceStore.Get("VisibilityToolsCustomMembers", true); set => UserPreferenceStore.Set("VisibilityToolsCustomMembers", value); }
        public static bool VisibilityToolsOfflineMode { get => UserPreferenceStore.Get("VisibilityToolsOfflineMode", true); set => UserPreferenceStore.Set("VisibilityToolsOfflineMode", value); }
        public static bool VisibilityToolsQuickLinks { get => UserPreferenceStore.Get("VisibilityToolsQuickLinks", true); set => UserPreferenceStore.Set("VisibilityToolsQuickLinks", value); }
        public static bool VisibilityUndo { get => UserPreferenceStore.Get("VisibilityUndo", true); set => UserPreferenceStore.Set("VisibilityUndo", value); }
        public static bool WpfUseSofwareRendering { get => UserPreferenceStore.Get("WpfUseSofwareRendering", default(bool)); set => UserPreferenceStore.Set("WpfUseSofwareRendering", value); }
        public static string LastUserName { get => UserPreferenceStore.Get("LastUserName", default(string)); set => UserPreferenceStore.Set("LastUserName", value); }
    }
}
