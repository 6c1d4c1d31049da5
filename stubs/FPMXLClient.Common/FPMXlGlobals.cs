// Stand-in for FPMXLClient.Common.FPMXlGlobals, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class FPMXlGlobals
    {
        public static dynamic ActivateAutoRespondDebug { get; set; }
        public static dynamic ActivateSamlConnection { get; set; }
        public static bool ActivateWebConnection { get; set; }
        public static dynamic AllowParallelismConfiguration { get; set; }
        public static bool AutoActiveEPMSheet { get; set; }
        public static dynamic AutomaticBpfCookiesDiscovery { get; set; }
        public static dynamic AxisQueryResponseAsStream { get; set; }
        public static dynamic BapiConnectionTimeOut { get; set; }
        public static dynamic BapiFilterOnCubeDuringConnection { get; set; }
        public static dynamic BapiParametersLimitInTrace { get; set; }
        public static dynamic BooksNetworkRootFolder { get; set; }
        public static dynamic BpcDoNoSendCompressedRequest { get; set; }
        public static dynamic BpfCookies { get; set; }
        public static string BpfLocale { get; set; }
        public static bool CacheFunctionCalculated { get; set; }
        public static void CacheResultForFunction(string arg0, object formulaFunctionResult) { }
        public static bool CheckActivationOfExcelEventsWhenLoaded { get; set; }
        public static dynamic CheckApplicationAboveMemoryLimit { get; set; }
        public static bool CheckCustomMemberValidity { get; set; }
        public static dynamic CheckDispatcher { get; set; }
        public static dynamic ClearAxisOnlyIfDifferentSizeAndPos { get; set; }
        public static dynamic ClearHttpClientCredentialUserLogin { get; set; }
        public static bool ClearOrphanTextBoxes { get; set; }
        public static dynamic CloseAndReopenWorkbookDuringPublicationWorksheetCount { get; set; }
        public static bool CollapseWithoutQueryingServer { get; set; }
        public static bool ComingFromWorkbookActivate { get; set; }
        public static dynamic CommentQueryResponseAsStream { get; set; }
        public static bool CommentSendFunctionCalculated { get; set; }
        public static object Connect { get; set; }
        public static bool ConnectedToPreview { get; set; }
        public static dynamic CurrentFormulaValue { get; set; }
        public static bool DataSendFunctionCalculated { get; set; }
        public static dynamic DefaultApplicationIsBigVolume { get; set; }
        public static bool DelayPaneUpdate { get; set; }
        public static dynamic DisplayButtonToReloadXmlDrillThroughFile { get; set; }
        public static dynamic DMUnicodeEncoding { get; set; }
        public static bool EnableBimcVariablesForXmlaProvider { get; set; }
        public static bool EnableQueriesSupportForBapiProvider { get; set; }
        public static dynamic EpmAddInInitializationTimeOutForBpf { get; set; }
        public static string EpmCoreTabNameOverride { get; set; }
        public static bool EVDREFunctionCalculated { get; set; }
        public static bool EVDREUseExpandEventsOnly { get; set; }
        public static bool EVFunctionCalculated { get; set; }
        public static string ExpandedReportIdent { get; set; }
        public static dynamic FileUploadChunckSize { get; set; }
        public static dynamic ForceDetectFunctionsInCells { get; set; }
        public static bool ForceDoEventsInThePane { get; set; }
        public static dynamic ForceENCultureWithADOMD { get; set; }
        public static bool ForceReportPersistencyBeforeRefresh { get; set; }
        public static dynamic FormattingSpecificRulesMaximum { get; set; }
        public static bool FromBookStructure { get; set; }
        public static dynamic GetCachedFunctionResult(string arg0) => default;
        public static bool HasReportDefinitionFunction { get; set; }
        public static bool HasToSupportAnalyzer75Migration { get; set; }
        public static bool IgnoreCommentsAfterCalculate { get; set; }
        public static bool IgnoreCommentsFunctions { get; set; }
        public static string InputFormattingTemplateFileName { get; set; }
        public static dynamic IPQueryOnSingleLevel { get; set; }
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
        public static dynamic KeepHierarchyOrderWhenApplyingLogicalOperator { get; set; }
        public static bool LaunchUpdate { get; set; }
        public static long LimitAmountOfAxisTuples { get; set; }
        public static dynamic LimitTDHCountInCache { get; set; }
        public static long LimitToAsymmetric { get; set; }
        public static long LimitToRefreshWarning { get; set; }
        public static dynamic LoadAllAttributes { get; set; }
        public static dynamic LoadCurrentViewMemberInBigVolumeMode { get; set; }
        public static bool LookForSendFunctionsOnWorkbookSubmit { get; set; }
        public static dynamic ManagePrintAreas { get; set; }
        public static dynamic MaxCellsCountToClearAnExcelRange { get; set; }
        public static dynamic MaxCookieSize { get; set; }
        public static dynamic MaximumLinesToCheckHeaders { get; set; }
        public static dynamic MaxStaticSize { get; set; }
        public static dynamic MemberSelectorsOrderByAlpha { get; set; }
        public static dynamic MetadataFolderPath { get; set; }
        public static dynamic MinimumNumberOfBaseMembersForMemberSetFormula { get; set; }
        public static bool MultiThreadingCalculation { get; set; }
        public static bool NeedApplyVariablesChange { get; set; }
        public static bool Office2003 { get; set; }
        public static int OfficeVersion { get; set; }
        public static bool OpenedFromBPF { get; set; }
        public static bool OptimizeCurrentViewInitialization { get; set; }
        public static bool PartialConnection { get; set; }
        public static dynamic ProcessDuplicatedTuples { get; set; }
        public static int QueryAxisNum { get; set; }
        public static dynamic ReadBooleanValueFromAppConfig(string arg0, bool arg1) => default;
        public static dynamic ReadIntValueFromAppConfig(string arg0, int arg1) => default;
        public static bool ReadOnlyDataFunctionCalculated { get; set; }
        public static dynamic ReadStringValueFromAppConfig(string arg0) => default;
        public static dynamic ReadStringValueFromAppConfig(string arg0, object arg1) => default;
        public static bool RefreshReportAfterCustomMemberUpdate { get; set; }
        public static dynamic RemoveExcelFormattingAfterInsertionOfNewRowOrCol { get; set; }
        public static string ReportFormattingTemplateFileName { get; set; }
        public static bool RestoreDynamicVersionOnEditReport { get; set; }
        public static bool ReturnCaptionWithRefOnBigVolSource { get; set; }
        public static bool RunBPFAction { get; set; }
        public static bool RunQuickLaunchAction { get; set; }
        public static dynamic ScanningRangeMaxCellsBlockSize { get; set; }
        public static bool SelectedCellsContainsEPMEvaluated { get; set; }
        public static bool ShareServerCredentials { get; set; }
        public static bool SilentConnect { get; set; }
        public static dynamic SkipAmyuniChecking { get; set; }
        public static dynamic SkipAutoFillFeatureForBigVolumeMode { get; set; }
        public static bool SkipContextualMenuUpdateWithoutRightClick { get; set; }
        public static dynamic SkipDescriptionRecognition { get; set; }
        public static bool SkipDescriptionRecognitionForSeveralCells { get; set; }
        public static dynamic SsoKeepAlive { get; set; }
        public static dynamic SsoKeepAliveDefaultTime { get; set; }
        public static dynamic StopSystemFileWatcher { get; set; }
        public static dynamic SubmitChunkSize { get; set; }
        public static bool SupportEVDRE { get; set; }
        public static bool SwitchFromSsoToBasicOnError { get; set; }
        public static dynamic SymmetricAlgorithmVersion { get; set; }
        public static dynamic TraceForceDisplayReversSignMembers { get; set; }
        public static dynamic TraceForceMdxPiecesWritting { get; set; }
        public static dynamic TraceForceMdxQueryWritting { get; set; }
        public static dynamic TraceForceOdboLoadMetaDataInfo { get; set; }
        public static dynamic UseHierarchyOrderForBaseLevelSelectionRelationShip { get; set; }
        public static bool UseIeToShowDocumentation { get; set; }
        public static dynamic UseNativeLogonRequest { get; set; }
        public static dynamic UseOldMasterDataServiceForPAK { get; set; }
        public static dynamic UseStandardBasicAuthentication { get; set; }
        public static bool UseVirtualizedTreeViewInWpfMemberSelector { get; set; }
        public static dynamic VariableIsMandatory { get; set; }
        public static dynamic WorkBookOptionsNameEvaluation { get; set; }
        public static bool WriteCallStackToTrace { get; set; }
        public static dynamic WriteTextKeyFigureAsText { get; set; }
        public static dynamic SeparatorForMultiPageHeader { get; set; }
    }
}
