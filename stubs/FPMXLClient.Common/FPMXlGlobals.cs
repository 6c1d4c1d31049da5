// Stand-in for FPMXLClient.Common.FPMXlGlobals, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
// The Read*ValueFromAppConfig helpers read the appSettings of the add-in's configuration (ConfigurationHelper).
using System;

namespace FPMXLClient.Common
{
    public partial class FPMXlGlobals
    {
        public static bool ActivateAutoRespondDebug { get; set; }
        public static bool ActivateSamlConnection { get; set; }
        public static bool ActivateWebConnection { get; set; }
        public static bool AllowParallelismConfiguration { get; set; }
        public static bool AutoActiveEPMSheet { get; set; }
        public static bool AutomaticBpfCookiesDiscovery { get; set; }
        public static bool AxisQueryResponseAsStream { get; set; }
        public static int BapiConnectionTimeOut { get; set; }
        public static bool BapiFilterOnCubeDuringConnection { get; set; }
        public static int BapiParametersLimitInTrace { get; set; }
        public static string BooksNetworkRootFolder { get; set; }
        public static bool BpcDoNoSendCompressedRequest { get; set; }
        public static string BpfCookies { get; set; }
        public static string BpfLocale { get; set; }
        public static bool CacheFunctionCalculated { get; set; }
        private static readonly System.Collections.Generic.Dictionary<string, object> CachedFunctionResults = new System.Collections.Generic.Dictionary<string, object>();

        /// <summary>Keeps the result of a worksheet function, by function name, for GetCachedFunctionResult.</summary>
        public static void CacheResultForFunction(string functionName, object formulaFunctionResult)
        {
            lock (CachedFunctionResults)
            {
                CachedFunctionResults[functionName] = formulaFunctionResult;
            }
        }
        public static bool CheckActivationOfExcelEventsWhenLoaded { get; set; }
        public static int CheckApplicationAboveMemoryLimit { get; set; }
        public static bool CheckCustomMemberValidity { get; set; }
        public static string CheckDispatcher { get; set; }
        public static bool ClearAxisOnlyIfDifferentSizeAndPos { get; set; }
        public static bool ClearHttpClientCredentialUserLogin { get; set; }
        public static bool ClearOrphanTextBoxes { get; set; }
        public static int CloseAndReopenWorkbookDuringPublicationWorksheetCount { get; set; }
        public static bool CollapseWithoutQueryingServer { get; set; }
        public static bool ComingFromWorkbookActivate { get; set; }
        public static bool CommentQueryResponseAsStream { get; set; }
        public static bool CommentSendFunctionCalculated { get; set; }
        public static object Connect { get; set; }
        public static bool ConnectedToPreview { get; set; }
        public static dynamic CurrentFormulaValue { get; set; }
        public static bool DataSendFunctionCalculated { get; set; }
        public static bool DefaultApplicationIsBigVolume { get; set; }
        public static bool DelayPaneUpdate { get; set; }
        public static bool DisplayButtonToReloadXmlDrillThroughFile { get; set; }
        public static bool DMUnicodeEncoding { get; set; }
        public static bool EnableBimcVariablesForXmlaProvider { get; set; }
        public static bool EnableQueriesSupportForBapiProvider { get; set; }
        public static int EpmAddInInitializationTimeOutForBpf { get; set; }
        public static string EpmCoreTabNameOverride { get; set; }
        public static bool EVDREFunctionCalculated { get; set; }
        public static bool EVDREUseExpandEventsOnly { get; set; }
        public static bool EVFunctionCalculated { get; set; }
        public static string ExpandedReportIdent { get; set; }
        public static int FileUploadChunckSize { get; set; }
        public static bool ForceDetectFunctionsInCells { get; set; }
        public static bool ForceDoEventsInThePane { get; set; }
        public static bool ForceENCultureWithADOMD { get; set; }
        public static bool ForceReportPersistencyBeforeRefresh { get; set; }
        public static int FormattingSpecificRulesMaximum { get; set; }
        public static bool FromBookStructure { get; set; }
        /// <summary>The result kept by CacheResultForFunction for that function name, or null.</summary>
        public static object GetCachedFunctionResult(string functionName)
        {
            lock (CachedFunctionResults)
            {
                return CachedFunctionResults.TryGetValue(functionName, out object result) ? result : null;
            }
        }
        public static bool HasReportDefinitionFunction { get; set; }
        public static bool HasToSupportAnalyzer75Migration { get; set; }
        public static bool IgnoreCommentsAfterCalculate { get; set; }
        public static bool IgnoreCommentsFunctions { get; set; }
        public static string InputFormattingTemplateFileName { get; set; }
        public static bool IPQueryOnSingleLevel { get; set; }
        public static bool IschangingConnection { get; set; }
        public static bool IsLoggingIn { get; set; }
        public static bool IsOnCalculateFull { get; set; }
        public static bool IsOnCollapse { get; set; }
        public static bool IsOnCollection { get; set; }
        public static bool IsOnDisconnection { get; set; }
        public static bool IsOnFinalRefresh { get; set; }
        public static bool IsOnMemberRecognition { get; set; }
        public static bool IsOnRefresh { get; set; }
        public static bool IsOnRefreshAction { get; set; }
        public static bool IsOnRefreshAfterSubmit { get; set; }
        public static bool IsOnRefreshWorkbook { get; set; }
        public static bool IsOnRewriteMode { get; set; }
        public static bool IsOnSheetChange { get; set; }
        public static bool IsOnSheetSelectionChange { get; set; }
        public static bool IsOnSilentMode { get; set; }
        public static bool IsOnSubmit { get; set; }
        public static bool IsOnSubRefresh { get; set; }
        public static bool IsOpeningATemplateFromServer { get; set; }
        public static bool IsOpeningFormattingTemplate { get; set; }
        public static bool IsOpeningItemFromServer { get; set; }
        public static bool IsParcingEvaluation { get; set; }
        public static bool IsSilentReplayAction { get; set; }
        public static bool IsSinglePaneInstanciation { get; set; }
        public static bool IsTemporaryUnlocked { get; set; }
        public static bool IsVariablesPrompted { get; set; }
        public static bool KeepHierarchyOrderWhenApplyingLogicalOperator { get; set; }
        public static bool LaunchUpdate { get; set; }
        public static long LimitAmountOfAxisTuples { get; set; }
        public static int LimitTDHCountInCache { get; set; }
        public static long LimitToAsymmetric { get; set; }
        public static long LimitToRefreshWarning { get; set; }
        public static bool LoadAllAttributes { get; set; }
        public static bool LoadCurrentViewMemberInBigVolumeMode { get; set; }
        public static bool LookForSendFunctionsOnWorkbookSubmit { get; set; }
        public static bool ManagePrintAreas { get; set; }
        public static int MaxCellsCountToClearAnExcelRange { get; set; }
        public static int MaxCookieSize { get; set; }
        public static int MaximumLinesToCheckHeaders { get; set; }
        public static int MaxStaticSize { get; set; }
        public static bool MemberSelectorsOrderByAlpha { get; set; }
        public static string MetadataFolderPath { get; set; }
        public static int MinimumNumberOfBaseMembersForMemberSetFormula { get; set; }
        public static bool MultiThreadingCalculation { get; set; }
        public static bool NeedApplyVariablesChange { get; set; }
        // The host application is Office 2003 (version 11, before the ribbon): it shows the classic menus and toolbars.
        public static bool Office2003 => FPMXLClient.Office.OfficeApplicationManager.OfficeApplication?.GetVersion() < 12;
        // The host application's major version (11 is Office 2003, 15 Office 2013, 16 the later ones).
        public static int OfficeVersion => FPMXLClient.Office.OfficeApplicationManager.OfficeApplication?.GetVersion() ?? 0;
        public static bool OpenedFromBPF { get; set; }
        public static bool OptimizeCurrentViewInitialization { get; set; }
        public static bool PartialConnection { get; set; }
        public static bool ProcessDuplicatedTuples { get; set; }
        public static int QueryAxisNum { get; set; }
        /// <summary>The appSettings value of the add-in's configuration read as a boolean (true/false or 1/0), or the default.</summary>
        public static bool ReadBooleanValueFromAppConfig(string key, bool defaultValue)
        {
            string value = global::FPMXLClient.Connection.ConfigurationHelper.GetAppSetting(key);
            if (bool.TryParse(value?.Trim(), out bool result))
            {
                return result;
            }

            return value?.Trim() == "1" ? true : value?.Trim() == "0" ? false : defaultValue;
        }

        /// <summary>The appSettings value of the add-in's configuration read as an integer, or the default.</summary>
        public static int ReadIntValueFromAppConfig(string key, int defaultValue)
        {
            string value = global::FPMXLClient.Connection.ConfigurationHelper.GetAppSetting(key);
            return int.TryParse(value?.Trim(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int result) ? result : defaultValue;
        }
        public static bool ReadOnlyDataFunctionCalculated { get; set; }
        /// <summary>The appSettings value of the add-in's configuration, or null.</summary>
        public static string ReadStringValueFromAppConfig(string key) => ReadStringValueFromAppConfig(key, null);

        /// <summary>The appSettings value of the add-in's configuration, or the default.</summary>
        public static string ReadStringValueFromAppConfig(string key, string defaultValue) => global::FPMXLClient.Connection.ConfigurationHelper.GetAppSetting(key) ?? defaultValue;
        public static bool RefreshReportAfterCustomMemberUpdate { get; set; }
        public static bool RemoveExcelFormattingAfterInsertionOfNewRowOrCol { get; set; }
        public static string ReportFormattingTemplateFileName { get; set; }
        public static bool RestoreDynamicVersionOnEditReport { get; set; }
        public static bool ReturnCaptionWithRefOnBigVolSource { get; set; }
        public static bool RunBPFAction { get; set; }
        public static bool RunQuickLaunchAction { get; set; }
        public static int ScanningRangeMaxCellsBlockSize { get; set; }
        public static bool SelectedCellsContainsEPMEvaluated { get; set; }
        public static bool ShareServerCredentials { get; set; }
        public static bool SilentConnect { get; set; }
        public static bool SkipAmyuniChecking { get; set; }
        public static bool SkipAutoFillFeatureForBigVolumeMode { get; set; }
        public static bool SkipContextualMenuUpdateWithoutRightClick { get; set; }
        public static bool SkipDescriptionRecognition { get; set; }
        public static bool SkipDescriptionRecognitionForSeveralCells { get; set; }
        public static bool SsoKeepAlive { get; set; }
        public static int SsoKeepAliveDefaultTime { get; set; }
        public static bool StopSystemFileWatcher { get; set; }
        public static int SubmitChunkSize { get; set; }
        public static bool SupportEVDRE { get; set; }
        public static bool SwitchFromSsoToBasicOnError { get; set; }
        public static int SymmetricAlgorithmVersion { get; set; }
        public static bool TraceForceDisplayReversSignMembers { get; set; }
        public static bool TraceForceMdxPiecesWritting { get; set; }
        public static bool TraceForceMdxQueryWritting { get; set; }
        public static bool TraceForceOdboLoadMetaDataInfo { get; set; }
        public static bool UseHierarchyOrderForBaseLevelSelectionRelationShip { get; set; }
        public static bool UseIeToShowDocumentation { get; set; }
        public static bool UseNativeLogonRequest { get; set; }
        public static bool UseOldMasterDataServiceForPAK { get; set; }
        public static bool UseStandardBasicAuthentication { get; set; }
        public static bool UseVirtualizedTreeViewInWpfMemberSelector { get; set; }
        public static dynamic VariableIsMandatory { get; set; }
        public static bool WorkBookOptionsNameEvaluation { get; set; }
        public static bool WriteCallStackToTrace { get; set; }
        public static bool WriteTextKeyFigureAsText { get; set; }
        public static string SeparatorForMultiPageHeader { get; set; }
    }
}
