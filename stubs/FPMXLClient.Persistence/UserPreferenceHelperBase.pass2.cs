// Stand-in for FPMXLClient.Persistence.UserPreferenceHelperBase, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Persistence
{
    public partial class UserPreferenceHelperBase
    {
        public static int CacheValidityDuration { get; set; }
        public static int DataLinkColor { get; set; }
        public static bool DisplayDeprecatedFunctions { get; set; }
        public static bool ForceSymetricQueryWhenNecessary { get; set; }
        public static bool HideRefreshWarning { get; set; }
        public static bool KeepEliminate { get; set; }
        public static string LanguageEdition { get; set; }
        public static int MemberLinkColor { get; set; }
        public static int MemberSelectorPagingSize { get; set; }
        public static bool OfflineOnlyEPMReportsProtected { get; set; }
        public static string OpenSaveRootFolder { get; set; }
        public static int OversizeQueryLimit { get; set; }
        public static bool RemoveWorksheetBeforeGeneration { get; set; }
        public static bool SendDataOnNodes { get; set; }
        public static bool ShowUnrecognizedMemberWarning { get; set; }
        public static string SmtpConfigurationAddress { get; set; }
        public static int SmtpConfigurationAuthenticationType { get; set; }
        public static bool SmtpConfigurationEnableSsl { get; set; }
        public static string SmtpConfigurationPassword { get; set; }
        public static int SmtpConfigurationPort { get; set; }
        public static string SmtpConfigurationUser { get; set; }
        public static bool UnrecognizedMemberManagement { get; set; }
        public static bool UseCacheValidityDuration { get; set; }
        public static bool UseCustomDataLinkColor { get; set; }
        public static bool UseCustomMemberLinkColor { get; set; }
        public static bool UseEPMStyleLargeKeyFigure { get; set; }
        public static bool UseMetaDataCache { get; set; }
        public static bool UseOwnershipBasedHierarchies { get; set; }
        public static bool WarmDynamicRefresh { get; set; }
        public static bool WarnIfQueryIsTooBig { get; set; }
    }
}
