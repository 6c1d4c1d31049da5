/*
 * Extends the Connect add-in class with startup and event-relay logic. InitGlobals copies dozens
 * of configuration switches into static FPMXlGlobals fields, and SkipLoadingWhenEmbedded reads one
 * more switch for its caller. RegisterXll registers the Excel XLL that sits beside the add-in
 * assembly and then registers the worksheet functions. The remaining private handlers receive
 * events raised elsewhere, cast the sender to the expected Office or server type, and forward to
 * the matching Excel, Word, PowerPoint, VBA, folder-name, password or token routine. RibbonOnLoad
 * stores the ribbon it is given, then initializes commands and enables the ribbon, in that order.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using BusinessObjects.DSWS;
using FPMXLClient.AddInState;
using FPMXLClient.ActionResources;
using FPMXLClient.Actions;
using FPMXLClient.Annotations;
using FPMXLClient.Authentication;
using FPMXLClient.Authentication.SAMLBearer;
using FPMXLClient.BOEIntegration;
using FPMXLClient.Books;
using FPMXLClient.BPCProxy;
using FPMXLClient.CheckNames;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.DataManager.Data.DataAccess;
using FPMXLClient.FormattingTemplate;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.ReportManagement;
using FPMXLClient.RibbonReader;
using FPMXLClient.RibbonUtilies;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.Forms;
using FPMXLClient.XLServices;
using FPMXLClient.XmlaProviderUtilities;
using Extensibility;
using FPMXLClient.Context;
using Timer = System.Timers.Timer;
using FPMXLClient.EvdreCommon;
using FPMXLClient.EvdreManagement;
using FPMXLClient.DataManager.Data;
using IExcelApplication = FPMXLClient.XLServices.IOfficeApplication;
using IOfficeApplication = FPMXLClient.XLServices.IOfficeApplication;
using FPMXLClient.RibbonExtension;
using FPMXLClient.RibbonExtension.Extensibility;
using Microsoft.Office.Core;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition;
using FPMXLClient.RibbonExtension.Core;
using System.Collections.Concurrent;
using System.Reflection.Emit;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Runtime.InteropServices.ComTypes;
using FPMXLClient.ActionResources.Windows.ViewModels;

namespace FPMXLClient
{
    public partial class Connect : IDTExtensibility2, IRibbonExtensibility, ICustomTaskPaneConsumer
    {
        /// <summary>
        /// Reads every configuration switch once and stores it on the static FPMXlGlobals, so other
        /// code reads these fields instead of the configuration. Each Read*ValueFromAppConfig call
        /// receives the key and, where given, a second argument used as its default. The few
        /// long-valued limits further down are read straight from AppSettings with their own
        /// fallback logic. This method adds no range checks of its own, so a configured value is
        /// stored exactly as the helper returns it.
        /// </summary>
        private void InitGlobals()
        {
            FPMXlGlobals.UseOldMasterDataServiceForPAK = FPMXlGlobals.ReadBooleanValueFromAppConfig("UseOldMasterDataServiceForPAK", false);
            FPMXlGlobals.AxisQueryResponseAsStream = FPMXlGlobals.ReadBooleanValueFromAppConfig("AxisQueryResponseAsStream", true);
            FPMXlGlobals.CommentQueryResponseAsStream = FPMXlGlobals.ReadBooleanValueFromAppConfig("CommentQueryResponseAsStream", true);
            FPMXlGlobals.SubmitChunkSize = FPMXlGlobals.ReadIntValueFromAppConfig("SubmitChunkSize", 30000);
            FPMXlGlobals.FileUploadChunckSize = FPMXlGlobals.ReadIntValueFromAppConfig("FileUploadChunckSize", 20000000);
            FPMXlGlobals.MaxCookieSize = FPMXlGlobals.ReadIntValueFromAppConfig("MaxCookieSize", 8192);
            FPMXlGlobals.DisplayButtonToReloadXmlDrillThroughFile = FPMXlGlobals.ReadBooleanValueFromAppConfig("DisplayButtonToReloadXmlDrillThroughFile", false);
            FPMXlGlobals.BapiFilterOnCubeDuringConnection = FPMXlGlobals.ReadBooleanValueFromAppConfig("BAPIFilterOnCubeDuringConnection", true);
            FPMXlGlobals.SkipDescriptionRecognition = FPMXlGlobals.ReadBooleanValueFromAppConfig("SkipDescriptionRecognition", false);
            FPMXlGlobals.DMUnicodeEncoding = FPMXlGlobals.ReadBooleanValueFromAppConfig("DMUnicodeEncoding", false);
            FPMXlGlobals.SkipDescriptionRecognitionForSeveralCells = FPMXlGlobals.ReadBooleanValueFromAppConfig("SkipDescriptionRecognitionForSeveralCells", false);
            FPMXlGlobals.TraceForceMdxQueryWritting = FPMXlGlobals.ReadBooleanValueFromAppConfig("TraceForceMDXQueryWritting", false);
            FPMXlGlobals.TraceForceMdxPiecesWritting = FPMXlGlobals.ReadBooleanValueFromAppConfig("TraceForceMDXPiecesWritting", false);
            FPMXlGlobals.TraceForceDisplayReversSignMembers = FPMXlGlobals.ReadBooleanValueFromAppConfig("TraceForceDisplayReversSignMembers", false);
            FPMXlGlobals.LoadCurrentViewMemberInBigVolumeMode = FPMXlGlobals.ReadBooleanValueFromAppConfig("LoadCurrentViewMemberInBigVolumeMode", true);
            FPMXlGlobals.SkipAutoFillFeatureForBigVolumeMode = FPMXlGlobals.ReadBooleanValueFromAppConfig("SkipAutoFillFeatureForBigVolumeMode", false);
            FPMXlGlobals.MaximumLinesToCheckHeaders = FPMXlGlobals.ReadIntValueFromAppConfig("MaximumLinesToCheckHeaders", 50000);
            FPMXlGlobals.CheckActivationOfExcelEventsWhenLoaded = FPMXlGlobals.ReadBooleanValueFromAppConfig("CheckActivationOfExcelEventsWhenLoaded", true);
            FPMXlGlobals.ActivateSamlConnection = FPMXlGlobals.ReadBooleanValueFromAppConfig("ActivateSamlConnection", false);

            // Read directly from AppSettings as a long. The indexer yields null when the key is
            // absent, and in that case the 150000 initializer is kept without any parsing.
            var limitAmountAxisTupleInAxis = ConfigurationHelper.Configuration.AppSettings.Settings["LimitAmountAxisTupleInAxis"];
            long limitAmountAxisTupleInAxisValue = 150000;
            // long.TryParse writes 0 into the out variable when it fails, so the default must be
            // restored on the failure branch. Example: the value "abc" fails to parse and leaves
            // 0, and the next line resets it to 150000; the value "200000" parses and is kept as
            // 200000.
            if (limitAmountAxisTupleInAxis != null && !long.TryParse(limitAmountAxisTupleInAxis.Value, out limitAmountAxisTupleInAxisValue))
            {
                limitAmountAxisTupleInAxisValue = 150000;
            }
            FPMXlGlobals.LimitAmountOfAxisTuples = limitAmountAxisTupleInAxisValue;

            var limitToAsymmetric = ConfigurationHelper.Configuration.AppSettings.Settings["LimitToAsymmetric"];
            // Same pattern with -1 as the default. An absent key keeps -1, an unparsable value is
            // reset from TryParse's 0 back to -1, and a parsable value such as "40" is stored as
            // 40.
            long limitToAsymmetricValue = -1;
            if (limitToAsymmetric != null && !long.TryParse(limitToAsymmetric.Value, out limitToAsymmetricValue))
            {
                limitToAsymmetricValue = -1;
            }
            FPMXlGlobals.LimitToAsymmetric = limitToAsymmetricValue;

            // Not read from configuration: this field is set to 0 every time this method runs.
            FPMXlGlobals.QueryAxisNum = 0;

            FPMXlGlobals.ActivateAutoRespondDebug = FPMXlGlobals.ReadBooleanValueFromAppConfig("ActivateAutoRespondDebug", false);
            FPMXlGlobals.MaxStaticSize = FPMXlGlobals.ReadIntValueFromAppConfig("SaveDynAxisIfStaticAxisLengthExceed", 2000);
            FPMXlGlobals.RemoveExcelFormattingAfterInsertionOfNewRowOrCol = FPMXlGlobals.ReadBooleanValueFromAppConfig("RemoveExcelFormattingAfterInsertionOfNewRowOrCol", false);
            // Third long setting, with the same absent and unparsable handling and 5000 as the
            // fallback. For example "7500" gives 7500, while "7,500" fails under TryParse's
            // default integer style and becomes 5000.
            var limitToRefreshWarning = ConfigurationHelper.Configuration.AppSettings.Settings["LimitToRefreshWarning"];
            long limitToRefreshWarningValue = 5000;
            if (limitToRefreshWarning != null && !long.TryParse(limitToRefreshWarning.Value, out limitToRefreshWarningValue))
            {
                limitToRefreshWarningValue = 5000;
            }
            FPMXlGlobals.LimitToRefreshWarning = limitToRefreshWarningValue;

            FPMXlGlobals.AllowParallelismConfiguration = FPMXlGlobals.ReadBooleanValueFromAppConfig("AllowParallelism", true);
            FPMXlGlobals.LimitTDHCountInCache = FPMXlGlobals.ReadIntValueFromAppConfig("LimitTDHCountInCache", 3);

            FPMXlGlobals.SsoKeepAlive = FPMXlGlobals.ReadBooleanValueFromAppConfig("SsoKeepAlive", false);
            FPMXlGlobals.SsoKeepAliveDefaultTime = FPMXlGlobals.ReadIntValueFromAppConfig("SsoKeepAliveDefaultTime", 600);

            FPMXlGlobals.UseStandardBasicAuthentication = FPMXlGlobals.ReadBooleanValueFromAppConfig("UseStandardBasicAuthentication", false);
            FPMXlGlobals.MinimumNumberOfBaseMembersForMemberSetFormula = FPMXlGlobals.ReadIntValueFromAppConfig("MinimumNumberOfBaseMembersForMemberSetFormula", 8000);

            FPMXlGlobals.AutoActiveEPMSheet = FPMXlGlobals.ReadBooleanValueFromAppConfig("AutoActiveEPMSheet", false);
            FPMXlGlobals.CollapseWithoutQueryingServer = FPMXlGlobals.ReadBooleanValueFromAppConfig("CollapseWithoutQueryingServer", false);
            FPMXlGlobals.RestoreDynamicVersionOnEditReport = FPMXlGlobals.ReadBooleanValueFromAppConfig("RestoreDynamicVersionOnEditReport", true);
            FPMXlGlobals.ForceENCultureWithADOMD = FPMXlGlobals.ReadBooleanValueFromAppConfig("ForceENCultureWithADOMD", false);

            FPMXlGlobals.SwitchFromSsoToBasicOnError = FPMXlGlobals.ReadBooleanValueFromAppConfig("SwitchFromSsoToBasicOnError", false);
            FPMXlGlobals.IPQueryOnSingleLevel = FPMXlGlobals.ReadBooleanValueFromAppConfig("IPQueryOnSingleLevel", false);
            FPMXlGlobals.UseVirtualizedTreeViewInWpfMemberSelector = FPMXlGlobals.ReadBooleanValueFromAppConfig("UseVirtualizedTreeViewInWpfMemberSelector", true);

            FPMXlGlobals.AutomaticBpfCookiesDiscovery = FPMXlGlobals.ReadBooleanValueFromAppConfig("AutomaticBpfCookiesDiscovery", false);
            FPMXlGlobals.BpfCookies = FPMXlGlobals.ReadStringValueFromAppConfig("BpfCookies");

            FPMXlGlobals.ReportFormattingTemplateFileName = FPMXlGlobals.ReadStringValueFromAppConfig("ReportFormattingTemplateFileName");
            FPMXlGlobals.InputFormattingTemplateFileName = FPMXlGlobals.ReadStringValueFromAppConfig("InputFormattingTemplateFileName");


            //Number of parameters of the function BAPI just log the x first parameters
            FPMXlGlobals.BapiParametersLimitInTrace = FPMXlGlobals.ReadIntValueFromAppConfig("BapiParametersLimitInTrace", 25);

            //Fix : Allow to configure high memory limit
            FPMXlGlobals.CheckApplicationAboveMemoryLimit = FPMXlGlobals.ReadIntValueFromAppConfig("CheckApplicationAboveMemoryLimit", 800);


            FPMXlGlobals.BapiConnectionTimeOut = FPMXlGlobals.ReadIntValueFromAppConfig("BapiConnectionTimeOut", 1200);

            FPMXlGlobals.HasToSupportAnalyzer75Migration = FPMXlGlobals.ReadBooleanValueFromAppConfig("HasToSupportAnalyzer75Migration", true);

            // Logged only when the switch ends up false, so the trace records that migration
            // support was turned off in the configuration.
            if (!FPMXlGlobals.HasToSupportAnalyzer75Migration)
            {
                LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "The support of the Analyzer 7.5 migration has been deactivated in the config file.");
            }

            FPMXlGlobals.SkipContextualMenuUpdateWithoutRightClick = FPMXlGlobals.ReadBooleanValueFromAppConfig("SkipContextualMenuUpdateWithoutRightClick", true);

            FPMXlGlobals.UseIeToShowDocumentation = FPMXlGlobals.ReadBooleanValueFromAppConfig("UseIeToShowDocumentation", true);

            // The assignment inside the condition stores the switch on FPMXlGlobals and tests the
            // stored value in one step. The info message is written only when that value is false.
            if ((FPMXlGlobals.SupportEVDRE = FPMXlGlobals.ReadBooleanValueFromAppConfig("SupportEVDRE", true)) == false)
            {
                LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "The support of the EVDRE function has been deactivated in the config file.");
            }

            FPMXlGlobals.ProcessDuplicatedTuples = FPMXlGlobals.ReadBooleanValueFromAppConfig("ProcessDuplicatedTuples", false);
            FPMXlGlobals.SymmetricAlgorithmVersion = FPMXlGlobals.ReadIntValueFromAppConfig("SymmetricAlgorithmVersion", 4);
            FPMXlGlobals.LoadAllAttributes = FPMXlGlobals.ReadBooleanValueFromAppConfig("LoadAllAttributes", false);
            FPMXlGlobals.ManagePrintAreas = FPMXlGlobals.ReadBooleanValueFromAppConfig("ManagePrintAreas", true);
            FPMXlGlobals.ClearHttpClientCredentialUserLogin = FPMXlGlobals.ReadBooleanValueFromAppConfig("ClearHttpClientCredentialUserLogin", true);
            // A string setting with an explicit "," fallback, unlike BpfCookies and the two
            // template file names above, which are read with no default argument.
            FPMXlGlobals.SeparatorForMultiPageHeader = FPMXlGlobals.ReadStringValueFromAppConfig("SeparatorForMultiPageHeader", ",");

            FPMXlGlobals.ReturnCaptionWithRefOnBigVolSource = FPMXlGlobals.ReadBooleanValueFromAppConfig("ReturnCaptionWithRefOnBigVolSource", false);

            FPMXlGlobals.MultiThreadingCalculation = FPMXlGlobals.ReadBooleanValueFromAppConfig("MultiThreadingCalculation", true);
            FPMXlGlobals.ClearAxisOnlyIfDifferentSizeAndPos = FPMXlGlobals.ReadBooleanValueFromAppConfig("ClearAxisOnlyIfDifferentSizeAndPos", true);
            //Size of blocks to scan in PreIncrementalSave. Setting a lower size keep the application responsive. A value of -1 will no create blocks.
            FPMXlGlobals.ScanningRangeMaxCellsBlockSize = FPMXlGlobals.ReadIntValueFromAppConfig("ScanningRangeMaxCellsBlockSize", -1);

            FPMXlGlobals.ClearOrphanTextBoxes = FPMXlGlobals.ReadBooleanValueFromAppConfig("ClearOrphanTextBoxes", false);

            FPMXlGlobals.CheckCustomMemberValidity = FPMXlGlobals.ReadBooleanValueFromAppConfig("CheckCustomMemberValidity", true);
            FPMXlGlobals.RefreshReportAfterCustomMemberUpdate = FPMXlGlobals.ReadBooleanValueFromAppConfig("RefreshReportAfterCustomMemberUpdate", true);
            FPMXlGlobals.IsSinglePaneInstanciation = FPMXlGlobals.ReadBooleanValueFromAppConfig("IsSinglePaneInstanciation", true);

            FPMXlGlobals.ForceDoEventsInThePane = FPMXlGlobals.ReadBooleanValueFromAppConfig("ForceDoEventsInThePane", false);
            FPMXlGlobals.DelayPaneUpdate = FPMXlGlobals.ReadBooleanValueFromAppConfig("DelayPaneUpdate", true);
            // String switch whose fallback is "all". This method stores it without checking it
            // against any set of allowed words.
            FPMXlGlobals.CheckDispatcher = FPMXlGlobals.ReadStringValueFromAppConfig("CheckDispatcher", "all");

            FPMXlGlobals.UseHierarchyOrderForBaseLevelSelectionRelationShip = FPMXlGlobals.ReadBooleanValueFromAppConfig("UseHierarchyOrderForBaseLevelSelectionRelationShip", false);
            FPMXlGlobals.KeepHierarchyOrderWhenApplyingLogicalOperator = FPMXlGlobals.ReadBooleanValueFromAppConfig("KeepHierarchyOrderWhenApplyingLogicalOperator", false);

            FPMXlGlobals.BpcDoNoSendCompressedRequest = FPMXlGlobals.ReadBooleanValueFromAppConfig("BpcDoNoSendCompressedRequest", false);

            FPMXlGlobals.SkipAmyuniChecking = FPMXlGlobals.ReadBooleanValueFromAppConfig("SkipAmyuniChecking", false);

            FPMXlGlobals.ForceDetectFunctionsInCells = FPMXlGlobals.ReadBooleanValueFromAppConfig("ForceDetectFunctionsInCells", false);

            FPMXlGlobals.ShareServerCredentials = FPMXlGlobals.ReadBooleanValueFromAppConfig("ShareServerCredentials", true);

            FPMXlGlobals.BooksNetworkRootFolder = FPMXlGlobals.ReadStringValueFromAppConfig("BooksNetworkRootFolder");

            FPMXlGlobals.TraceForceOdboLoadMetaDataInfo = FPMXlGlobals.ReadBooleanValueFromAppConfig("TraceForceOdboLoadMetaDataInfo", false);

            FPMXlGlobals.StopSystemFileWatcher = FPMXlGlobals.ReadBooleanValueFromAppConfig("StopSystemFileWatcher", true);

            FPMXlGlobals.UseNativeLogonRequest = FPMXlGlobals.ReadBooleanValueFromAppConfig("UseNativeLogonRequest", false);

            // The default is the base folder path joined directly with "Metadata", with no
            // separator added. It therefore names a subfolder only if
            // FPMXlConst.ApplicationDataBaseFolderPath already ends with a directory separator.
            FPMXlGlobals.MetadataFolderPath = FPMXlGlobals.ReadStringValueFromAppConfig("MetadataFolderPath", FPMXlConst.ApplicationDataBaseFolderPath + @"Metadata");

            FPMXlGlobals.MaxCellsCountToClearAnExcelRange = FPMXlGlobals.ReadIntValueFromAppConfig("MaxCellsCountToClearAnExcelRange", 10000);

            FPMXlGlobals.LookForSendFunctionsOnWorkbookSubmit = FPMXlGlobals.ReadBooleanValueFromAppConfig("LookForSendFunctionsOnWorkbookSubmit", true);

            FPMXlGlobals.WorkBookOptionsNameEvaluation = FPMXlGlobals.ReadBooleanValueFromAppConfig("WorkBookOptionsNameEvaluation", true);

            FPMXlGlobals.EnableQueriesSupportForBapiProvider = FPMXlGlobals.ReadBooleanValueFromAppConfig("EnableQueriesSupportForBapiProvider", true);

            FPMXlGlobals.CloseAndReopenWorkbookDuringPublicationWorksheetCount = FPMXlGlobals.ReadIntValueFromAppConfig("CloseAndReopenWorkbookDuringPublicationWorksheetCount", 50);
            FPMXlGlobals.FormattingSpecificRulesMaximum = FPMXlGlobals.ReadIntValueFromAppConfig("FormattingSpecificRulesMaximum", 100);

            FPMXlGlobals.WriteTextKeyFigureAsText = FPMXlGlobals.ReadBooleanValueFromAppConfig("WriteTextKeyFigureAsText", false);

            FPMXlGlobals.EnableBimcVariablesForXmlaProvider = FPMXlGlobals.ReadBooleanValueFromAppConfig("EnableBimcVariablesForXmlaProvider", false);
            FPMXlGlobals.DefaultApplicationIsBigVolume = FPMXlGlobals.ReadBooleanValueFromAppConfig("DefaultApplicationIsBigVolume", false);
            FPMXlGlobals.MemberSelectorsOrderByAlpha = FPMXlGlobals.ReadBooleanValueFromAppConfig("MemberSelectorsOrderByAlpha", false);

            FPMXlGlobals.EpmAddInInitializationTimeOutForBpf = FPMXlGlobals.ReadIntValueFromAppConfig("EpmAddInInitializationTimeOutForBpf", 10000);

            FPMXlGlobals.ActivateWebConnection = FPMXlGlobals.ReadBooleanValueFromAppConfig("ActivateWebConnection", false);
            FPMXlGlobals.OptimizeCurrentViewInitialization = FPMXlGlobals.ReadBooleanValueFromAppConfig("OptimizeCurrentViewInitialization", false);

            FPMXlGlobals.WriteCallStackToTrace = FPMXlGlobals.ReadBooleanValueFromAppConfig("WriteCallStackToTrace", false);

            FPMXlGlobals.ForceReportPersistencyBeforeRefresh = FPMXlGlobals.ReadBooleanValueFromAppConfig("ForceReportPersistencyBeforeRefresh", false);
        }

        /// <summary>
        /// Answers a VBA callback request by storing the VbaEventCaller result for the requested
        /// stage in e.Response. A null argument is ignored. Any VbaCallerType other than the four
        /// listed leaves e.Response untouched, so the raiser sees whatever value it held before the
        /// event was raised.
        /// </summary>
        private void EvdreManager_VbaCallerRequested(object sender, VbaCallerEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            switch (e.VbaCallerType)
            {
                case VbaCallerType.BeforeRefresh:
                    e.Response = VbaEventCaller.BeforeRefresh();
                    break;
                case VbaCallerType.AfterRefresh:
                    e.Response = VbaEventCaller.AfterRefresh();
                    break;
                case VbaCallerType.BeforeExpand:
                    e.Response = VbaEventCaller.BeforeExpand();
                    break;
                case VbaCallerType.AfterExpand:
                    e.Response = VbaEventCaller.AfterExpand();
                    break;
            }
        }

        /// <summary>
        /// Returns true only when the SkipLoadingWhenEmbedded setting equals "true" in any letter
        /// case. The indexer is checked for null first, so an absent key leaves the string null
        /// instead of throwing.
        /// </summary>
        private bool SkipLoadingWhenEmbedded()
        {
            var onLoad = false;

            string skipLoadingWhenEmbedded = null;
            if (ConfigurationHelper.Configuration.AppSettings.Settings["SkipLoadingWhenEmbedded"] != null)
            {
                skipLoadingWhenEmbedded = ConfigurationHelper.Configuration.AppSettings.Settings["SkipLoadingWhenEmbedded"].Value;
            }
            // string.Compare treats null as less than any string, so an absent key gives a nonzero
            // result and the method returns false. Values such as "TRUE" or "True" match, while
            // "1" or "yes" do not.
            if (string.Compare(skipLoadingWhenEmbedded, bool.TrueString, StringComparison.OrdinalIgnoreCase) == 0)
            {
                onLoad = true;
            }
            return onLoad;
        }

        /// <summary>
        /// Registers the XLL found in the folder of the assembly that defines AddIn, then registers
        /// the worksheet functions. Any exception is caught and only its message is logged, so a
        /// failed registration never reaches the caller. Because RegisterXLL runs first, an
        /// exception there also skips RegisterXllFunctions.
        /// </summary>
        private void RegisterXll()
        {
            try
            {
                var assemblyOfType = Assembly.GetAssembly(typeof(AddIn));
                var location = assemblyOfType.Location;
                var fi = new FileInfo(location);
                // When the assembly location has no parent directory, the XLL step is skipped, but
                // the worksheet functions below are still registered.
                if (fi.Directory != null)
                {
                    var pathRoot = fi.Directory.ToString();
                    // The Office2003 flag chooses between the two XLL file names. For example,
                    // with the assembly in a folder named Bin and Office2003 false, the path
                    // becomes Bin\EPMXLL.xll.
                    var xllFilePath = Path.Combine(pathRoot, (FPMXlGlobals.Office2003 ? "EPMXLL2003.xll" : "EPMXLL.xll"));
                    OfficeApplicationManager.GetExcelApplication().RegisterXLL(xllFilePath);
                }
                RegisterXllFunctions();
            }
            catch (Exception e)
            {
                Logger.Error(LoggingCategory.AnalyzerOne, string.Format("Error during XLL registration: {0}", e.Message));
            }
        }

        /// <summary>
        /// Public and static, so it can be called without a Connect instance. It hands the current
        /// Excel application from OfficeApplicationManager to UDFHelper.RegisterAll.
        /// </summary>
        public static void RegisterXllFunctions()
        {
            UDFHelper.RegisterAll(OfficeApplicationManager.GetExcelApplication());
        }

        /// <summary>
        /// Relays a request to run the Word document-open logic, with the document passed as the
        /// sender. A sender that is not a Word Document, including null, makes the handler return
        /// without doing anything.
        /// </summary>
        private void OpenSaveWordManager_LaunchOpenWordEventRequested(object sender, EventArgs e)
        {
            var document = sender as Microsoft.Office.Interop.Word.Document;

            if (document == null)
            {
                return;
            }

            WordEvents.wdAppEvents_DocumentOpen(document);
        }

        /// <summary>
        /// Same relay for PowerPoint: the sender must be a Presentation, otherwise the request is
        /// dropped silently.
        /// </summary>
        private void OpenSavePowerPointManager_LaunchOpenPptEventRequested(object sender, EventArgs e)
        {
            var presentation = sender as Microsoft.Office.Interop.PowerPoint.Presentation;

            if (presentation == null)
            {
                return;
            }

            PowerPointEvents.pptAppEvents_PresentationOpen(presentation);
        }

        /// <summary>
        /// Replays Excel's open and activate handling for a workbook passed as the sender.
        /// </summary>
        private void OpenSaveExcelManager_LaunchOpenExcelEventRequested(object sender, BooleanEventArgs e)
        {
            var workbook = sender as Microsoft.Office.Interop.Excel.Workbook;
            // Workbooks arriving while FPMXlGlobals.IsOpeningFormattingTemplate is set are skipped
            // entirely, so none of the open, activate or display steps run for them.
            if (workbook == null || FPMXlGlobals.IsOpeningFormattingTemplate)
            {
                return;
            }

            // Missing event arguments count as an initial load; otherwise the flag comes from
            // e.BooleanValue. For example, e == null gives true, and a BooleanValue of false gives
            // false.
            var isInitialLoad = e == null || e.BooleanValue;

            // Open handling runs before activation handling. The display check on the
            // ExcelOfficeFile wrapper runs only after both have finished.
            ExcelEvents.xlAppEvents_WorkbookOpen(workbook, isInitialLoad);
            ExcelEvents.xlAppEvents_WorkbookActivate(workbook);

            IOfficeFile wb = new ExcelOfficeFile(workbook);
            wb.TryEnsureCorrectlyDisplayed();
        }

        /// <summary>
        /// Fills InputScheduleFolderName on the requesting application. The sender must be a
        /// BPC10Application, or an FPMXLClientException is thrown. The folder path is built with
        /// empty strings for its first and last arguments and the InputSchedule sub-module, and the
        /// last segment of its resolved path becomes the name.
        /// </summary>
        private void OlapApplication_InputFolderNameRequested(object sender, EventArgs e)
        {
            var application = sender as BPC10Application;

            if (application == null)
            {
                throw new FPMXLClientException("The application must be a BPC10Application");
            }

            var folderPath = new BPC10FolderPath(string.Empty, BPC10Module.UrbanCenter, BPC10SubModule.InputSchedule, string.Empty);

            application.InputScheduleFolderName = GetApplicationFolderName(application, folderPath);
        }

        /// <summary>
        /// Same as the input-schedule handler, but for the Reports sub-module, storing the result
        /// in ReportsFolderName.
        /// </summary>
        private void OlapApplication_ReportsFolderNameRequested(object sender, EventArgs e)
        {
            var application = sender as BPC10Application;

            if (application == null)
            {
                throw new FPMXLClientException("The application must be a BPC10Application");
            }

            var folderPath = new BPC10FolderPath(string.Empty, BPC10Module.UrbanCenter, BPC10SubModule.Reports, string.Empty);

            application.ReportsFolderName = GetApplicationFolderName(application, folderPath);
        }

        /// <summary>
        /// Asks the application's connection to expand the folder path into a full path, then
        /// returns the last non-empty backslash-separated segment of that result.
        /// </summary>
        private string GetApplicationFolderName(BPC10Application application, BPC10FolderPath folderPath)
        {
            var connection = ConnectionManager.GetConnection(application) as BPC10Connection;

            // Only a BPC10Connection can resolve the path here. Any other connection type, or no
            // connection at all, raises FPMXLClientException.
            if (connection == null)
            {
                throw new FPMXLClientException("The connection must be a BPC10Connection");
            }

            var fullPath = connection.GetFullPath(folderPath, application);

            // A null or empty full path is rejected with an exception before any splitting takes
            // place.
            if (string.IsNullOrEmpty(fullPath))
            {
                throw new FPMXLClientException("The fullPath cannot be null");
            }

            const char splitChar = '\\';
            var splittedFolderPath = fullPath.Split(splitChar);
            // Empty pieces from leading, trailing or doubled backslashes are dropped before the
            // last one is taken. Example: Root\App\Reports\ splits into Root, App, Reports and an
            // empty piece, so the method returns Reports. A path made only of backslashes leaves
            // the list empty, and Last then throws InvalidOperationException.
            var nonVoidSplittedFolderPath = splittedFolderPath.Where(t => !string.IsNullOrEmpty(t)).ToList();
            return nonVoidSplittedFolderPath.Last();
        }

        /// <summary>
        /// Prompts the user named in e.User for the old and new passwords and writes them back into
        /// the event arguments for the raiser to use.
        /// </summary>
        private void BAPIODBOConnection_PasswordChangeRequested(object sender, PasswordChangeEventArgs e)
        {
            //Get old/new password values from the user
            using (var dialog = new ChangePasswordDialogForm(e.User))
            {
                dialog.ButtonCancelVisible = true;

                // On Cancel, or any result other than OK, the handler returns with e.OldPassword
                // and e.NewPassword left as they were.
                if (UIHelper.ShowDialog(dialog) != DialogResult.OK)
                {
                    return;
                }

                // Both values are copied while still inside the using block, before the dialog is
                // disposed.
                e.OldPassword = dialog.OldPassword;
                e.NewPassword = dialog.NewPassword;
            }
        }

        /// <summary>
        /// Forwards the credentials and authentication method carried by the event to
        /// BOEAuthenticationBaseLocalLogonState.QuerySecurityToken. Nothing is written back to e in
        /// this handler.
        /// </summary>
        private void ADONET_ODBOConnection_NeedSecurityTokenEventHandler(object sender, NeedSecurityTokenEventArgs e)
        {
            BOEAuthenticationBaseLocalLogonState.QuerySecurityToken(e.Credentials, e.AuthenticationMethod);
        }

        /// <summary>
        /// Connects all sheets using the credentials of the active connection. When
        /// ConnectionManager reports no active connection, the request does nothing.
        /// </summary>
        private void ConnectAllSheetsRequested(object sender, EventArgs e)
        {
            if (ConnectionManager.HasActiveConnection())
            {
                AddIn.ConnectAllSheets(ConnectionManager.GetActiveConnection().GetCredentials(), true);
            }
        }

        /// <summary>
        /// Expression-bodied property: every read builds a new EPMAddInAutomation, so two reads
        /// never return the same object.
        /// </summary>
        public EPMAddInAutomation ClientAutomation => new EPMAddInAutomation();

        #region Office ribbon callbacks

        public void RibbonOnLoad(Microsoft.Office.Core.IRibbonUI ribbonUI)
        {
            // The whole body, including the catch, runs inside a performance trace scope that is
            // disposed when the method exits.
            using (PerformanceTrace.StartMethodTrace())
            {
                try
                {
                    // A null ribbon skips all setup. Otherwise the ribbon is stored on
                    // RibbonActionManager first, so it is already set when
                    // AddInCommandManager.Initialize and EnableRibbon run.
                    if (ribbonUI != null)
                    {
                        RibbonActionManager.RibbonUI = ribbonUI;
                        AddInCommandManager.Initialize();

                        EnableRibbon();
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from setup is logged under the Connection category and not
                    // rethrown, so it never propagates out of this callback.
                    LogTraceHelper.Error(LoggingCategory.Connection, ex);
                }
            }
        }

        #endregion
    }
}
