// Stand-in for FPMXLClient.Persistence.UserPreferenceHelperBase, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses. Each preference is kept by UserPreferenceStore (an XML file of name/value pairs in the
// user's application-data folder); an unset preference answers its neutral value (menu visibilities: shown).
using System;

namespace FPMXLClient.Persistence
{
    public partial class UserPreferenceHelperBase
    {
        public static int CacheValidityDuration { get => UserPreferenceStore.Get("CacheValidityDuration", default(int)); set => UserPreferenceStore.Set("CacheValidityDuration", value); }
        public static int DataLinkColor { get => UserPreferenceStore.Get("DataLinkColor", default(int)); set => UserPreferenceStore.Set("DataLinkColor", value); }
        public static bool DisplayDeprecatedFunctions { get => UserPreferenceStore.Get("DisplayDeprecatedFunctions", default(bool)); set => UserPreferenceStore.Set("DisplayDeprecatedFunctions", value); }
        public static bool ForceSymetricQueryWhenNecessary { get => UserPreferenceStore.Get("ForceSymetricQueryWhenNecessary", default(bool)); set => UserPreferenceStore.Set("ForceSymetricQueryWhenNecessary", value); }
        public static bool HideRefreshWarning { get => UserPreferenceStore.Get("HideRefreshWarning", default(bool)); set => UserPreferenceStore.Set("HideRefreshWarning", value); }
        public static bool KeepEliminate { get => UserPreferenceStore.Get("KeepEliminate", default(bool)); set => UserPreferenceStore.Set("KeepEliminate", value); }
        public static string LanguageEdition { get => UserPreferenceStore.Get("LanguageEdition", System.Globalization.CultureInfo.CurrentUICulture.Name); set => UserPreferenceStore.Set("LanguageEdition", value); }
        public static int MemberLinkColor { get => UserPreferenceStore.Get("MemberLinkColor", default(int)); set => UserPreferenceStore.Set("MemberLinkColor", value); }
        public static int MemberSelectorPagingSize { get => UserPreferenceStore.Get("MemberSelectorPagingSize", default(int)); set => UserPreferenceStore.Set("MemberSelectorPagingSize", value); }
        public static bool OfflineOnlyEPMReportsProtected { get => UserPreferenceStore.Get("OfflineOnlyEPMReportsProtected", default(bool)); set => UserPreferenceStore.Set("OfflineOnlyEPMReportsProtected", value); }
        public static string OpenSaveRootFolder { get => UserPreferenceStore.Get("OpenSaveRootFolder", default(string)); set => UserPreferenceStore.Set("OpenSaveRootFolder", value); }
        public static int OversizeQueryLimit { get => UserPreferenceStore.Get("OversizeQueryLimit", default(int)); set => UserPreferenceStore.Set("OversizeQueryLimit", value); }
        public static bool RemoveWorksheetBeforeGeneration { get => UserPreferenceStore.Get("RemoveWorksheetBeforeGeneration", default(bool)); set => UserPreferenceStore.Set("RemoveWorksheetBeforeGeneration", value); }
        public static bool SendDataOnNodes { get => UserPreferenceStore.Get("SendDataOnNodes", default(bool)); set => UserPreferenceStore.Set("SendDataOnNodes", value); }
        public static bool ShowUnrecognizedMemberWarning { get => UserPreferenceStore.Get("ShowUnrecognizedMemberWarning", default(bool)); set => UserPreferenceStore.Set("ShowUnrecognizedMemberWarning", value); }
        public static string SmtpConfigurationAddress { get => UserPreferenceStore.Get("SmtpConfigurationAddress", default(string)); set => UserPreferenceStore.Set("SmtpConfigurationAddress", value); }
        public static int SmtpConfigurationAuthenticationType { get => UserPreferenceStore.Get("SmtpConfigurationAuthenticationType", default(int)); set => UserPreferenceStore.Set("SmtpConfigurationAuthenticationType", value); }
        public static bool SmtpConfigurationEnableSsl { get => UserPreferenceStore.Get("SmtpConfigurationEnableSsl", default(bool)); set => UserPreferenceStore.Set("SmtpConfigurationEnableSsl", value); }
        public static string SmtpConfigurationPassword { get => UserPreferenceStore.Get("SmtpConfigurationPassword", default(string)); set => UserPreferenceStore.Set("SmtpConfigurationPassword", value); }
        public static int SmtpConfigurationPort { get => UserPreferenceStore.Get("SmtpConfigurationPort", default(int)); set => UserPreferenceStore.Set("SmtpConfigurationPort", value); }
        public static string SmtpConfigurationUser { get => UserPreferenceStore.Get("SmtpConfigurationUser", default(string)); set => UserPreferenceStore.Set("SmtpConfigurationUser", value); }
        public static bool UnrecognizedMemberManagement { get => UserPreferenceStore.Get("UnrecognizedMemberManagement", default(bool)); set => UserPreferenceStore.Set("UnrecognizedMemberManagement", value); }
        public static bool UseCacheValidityDuration { get => UserPreferenceStore.Get("UseCacheValidityDuration", default(bool)); set => UserPreferenceStore.Set("UseCacheValidityDuration", value); }
        public static bool UseCustomDataLinkColor { get => UserPreferenceStore.Get("UseCustomDataLinkColor", default(bool)); set => UserPreferenceStore.Set("UseCustomDataLinkColor", value); }
        public static bool UseCustomMemberLinkColor { get => UserPreferenceStore.Get("UseCustomMemberLinkColor", default(bool)); set => UserPreferenceStore.Set("UseCustomMemberLinkColor", value); }
        public static bool UseEPMStyleLargeKeyFigure { get => UserPreferenceStore.Get("UseEPMStyleLargeKeyFigure", default(bool)); set => UserPreferenceStore.Set("UseEPMStyleLargeKeyFigure", value); }
        public static bool UseMetaDataCache { get => UserPreferenceStore.Get("UseMetaDataCache", default(bool)); set => UserPreferenceStore.Set("UseMetaDataCache", value); }
        public static bool UseOwnershipBasedHierarchies { get => UserPreferenceStore.Get("UseOwnershipBasedHierarchies", default(bool)); set => UserPreferenceStore.Set("UseOwnershipBasedHierarchies", value); }
        public static bool WarmDynamicRefresh { get => UserPreferenceStore.Get("WarmDynamicRefresh", default(bool)); set => UserPreferenceStore.Set("WarmDynamicRefresh", value); }
        public static bool WarnIfQueryIsTooBig { get => UserPreferenceStore.Get("WarnIfQueryIsTooBig", default(bool)); set => UserPreferenceStore.Set("WarnIfQueryIsTooBig", value); }
    }
}
