/*
 * Routes the add-in's ribbon callbacks to add-in actions, and builds the XML for a dynamic menu
 * that switches queries between data entry and read-only. RibbonOnAction is the main entry point
 * for button clicks. It logs the control id, clears AddIn.SelectedSheets and checks that a command
 * can run. It then runs a configured macro if the control has one; otherwise it switches on the
 * control id. Ids it does not know are passed to ExecuteUICommand and, when they are plugin
 * commands, to every ribbon extension. Actions that change toggle or option state then refresh
 * either the classic menus (when FPMXlGlobals.Office2003 is set) or the whole ribbon.
 * RibbonGetChangeInputModeMenuContent emits toggle buttons whose callbacks are
 * ChangeQueryAccessMode and RibbonGetPressed. Its all-connections button routes back into
 * RibbonOnAction.
 */
namespace FPMXLClient
{
    using Extensibility;
    using FPMXLClient.AddInState;
    using FPMXLClient.Common;
    using FPMXLClient.Common.Properties;
    using FPMXLClient.Connection;
    using FPMXLClient.Connection.Interface;
    using FPMXLClient.Forms.BPF;
    using FPMXLClient.Logging;
    using FPMXLClient.Office;
    using FPMXLClient.OfficeWrappers;
    using FPMXLClient.OlapUtilities;
    using FPMXLClient.OlapUtilities.Firefly;
    using FPMXLClient.OlapUtilities.Variables;
    using FPMXLClient.Persistence;
    using FPMXLClient.RibbonExtension;
    using FPMXLClient.RibbonUtilies;
    using FPMXLClient.UILayer;
    using FPMXLClient.UILayer.UI.Classes;
    using Microsoft.Office.Core;
    using System;
    using System.Collections.ObjectModel;
    using System.Xml;

    public partial class Connect : global::Extensibility.IDTExtensibility2, IRibbonExtensibility, ICustomTaskPaneConsumer
    {
        #region IRibbonExtensibility Implementation

        /// <summary>
        /// Passes a click on a dynamically loaded ribbon control to every extension in
        /// RibbonReader.Extensions, in collection order. Each extension gets the same control and
        /// must decide for itself whether the id belongs to it. With no extensions registered
        /// nothing happens. Nothing is caught here, so an extension that throws stops the
        /// extensions after it from being called.
        /// </summary>
        public void RibbonOnActionForDynamicExtension(IRibbonControl ribbonControl)
        {
            foreach (IEpmRibbonExtensibility ribbonExtensibility in RibbonReader.RibbonReader.Extensions)
            {
                ribbonExtensibility.RibbonOnAction(ribbonControl);
            }
        }

        /// <summary>
        /// Handles selection changes on ribbon drop-downs; only "WorkSheetTypeDropDownControl" is
        /// acted on, and every other id falls to the empty default case. Exceptions are logged
        /// under the Connection category only, with no dialog shown to the user, unlike
        /// RibbonOnAction.
        /// </summary>
        public void RibbonOnActionDropDown(IRibbonControl ribbonControl, string selectedId, int selectedIndex)
        {
            try
            {
                string controlId = ribbonControl.Id;

                switch (controlId)
                {
                    case "WorkSheetTypeDropDownControl":

                        // The "as" cast yields null both when no container is active and when the
                        // active container is not an Excel sheet wrapper; either way the selection
                        // is silently ignored.
                        IEPMExcelSheet activeContainer = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer() as IEPMExcelSheet;
                        if (null != activeContainer)
                        {
                            var currentSheetOptions = activeContainer.GetSheetOptions();

                            // The helper reports whether the selected id changed the sheet
                            // options. When it did, the options are saved and the sheet-activate
                            // handler is replayed for the active sheet, so whatever that handler
                            // derives from the options is recomputed. When it did not, only this
                            // drop-down is invalidated, which makes Office query its callbacks
                            // again so the shown selection follows the stored options rather than
                            // the rejected pick.
                            if (WorksheetTypeUiHelper.UpdateSheetOptionsFromWorkSheetTypeDropDownListSelectedId(activeContainer, currentSheetOptions, selectedId))
                            {
                                // Saving comes before replaying activation, so the replayed
                                // handler works against the options already persisted.
                                currentSheetOptions.Save();
                                ExcelEvents.xlAppEvents_SheetActivate(OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet);
                            }
                            else
                            {
                                // InvalidateControl refreshes just this one control, not the whole
                                // ribbon.
                                RibbonActionManager.RibbonUI.InvalidateControl(ribbonControl.Id);
                            }
                        }

                        break;
                    default:
                       
                        break;
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Connection, ex);
            }
        }
        

        /// <summary>
        /// Toggle counterpart of RibbonOnActionForDynamicExtension: every extension receives the
        /// control and the new pressed state unchanged, in collection order, with no exception
        /// handling.
        /// </summary>
        public void RibbonnOnActionToggleForDynamicExtension(IRibbonControl ribbonControl, bool isPressed)
        {
            foreach (IEpmRibbonExtensibility ribbonExtensibility in RibbonReader.RibbonReader.Extensions)
            {
                ribbonExtensibility.RibbonOnActionToggle(ribbonControl, isPressed);
            }
        }

        /// <summary>
        /// Main click dispatcher for static ribbon controls and for the all-connections access-mode
        /// button built below. A control with a configured macro never reaches the built-in
        /// actions. Any exception from the macro or an action shows an error dialog and is logged;
        /// nothing is rethrown to Office.
        /// </summary>
        public void RibbonOnAction(IRibbonControl ribbonControl)
        {
            // Both log calls run before any precondition check, so clicks that end up refused are
            // still recorded with their control id.
            Logger.Info(LoggingCategory.AnalyzerOne, "RibbonOnActionId", ribbonControl.Id);
            RecorderLog.UserAction(ribbonControl.Id);

            // Reset on every click, so a selection stored for an earlier action cannot leak into
            // this one; only StoreSeletedSheets below fills it again.
            AddIn.SelectedSheets = null;

            // A refused command gets one retry after the selected sheets are stored. For example,
            // if the first check fails, the sheets are stored and the second check passes, then
            // the action proceeds with SelectedSheets filled. If the second check also fails, the
            // stored selection is dropped and the click ends silently, with no message.
            if (!OfficeApplicationManager.OfficeApplication.CanExecuteCommand())
            {
                // try to store the selected sheet
                AddIn.StoreSeletedSheets();
                // Same check as above, asked again now that the selected sheets have been stored.
                if (!OfficeApplicationManager.OfficeApplication.CanExecuteCommand())
                {
                    AddIn.SelectedSheets = null;
                    return;
                }
            }
            // Everything after the precondition check is guarded, including the macro run, so a
            // failing macro is reported the same way as a failing built-in action.
            try
            {
                string controlId = ribbonControl.Id;

                // Execute macro
                string onActionMacro = EpmRibbonXmlExtensibility.GetOnActionMacro(controlId);
                // A non-empty macro name for the control takes precedence over the switch, even
                // when the id has a case there. For example, if a macro is configured for
                // "SaveReports", AddIn.SaveReports is not called.
                if (!string.IsNullOrEmpty(onActionMacro))
                {
                    VbaEventCaller.RunMacro(onActionMacro);
                }
                else
                {
                    // Several pairs of ids share one action, for example a ribbon button and its
                    // menu variant, or a Data Manager control and its general counterpart.
                    // Renaming an id in the ribbon XML therefore needs the matching case label
                    // changed here, or the click falls into the default branch.
                    switch (controlId)
                    {
                        // Actions
                        case "NewReportButton":
                            AddIn.AddDynReport();
                            break;

                        case "BPFCustomToggleButton":
                            BPFActionPanelDialog.BPFToggle();
                            break;

                        case "EditReportButton":
                            AddIn.ReportManager();
                            break;

                        case "OpenMyReports":
                            AddIn.OpenMyReports();
                            break;
                        case "OpenMyInputForms":
                            AddIn.OpenMyInputForms();
                            break;
                        // Both the reports button and the server-folder button open the reports
                        // library.
                        case "OpenReports":
                        case "OpenServerFolder":
                            AddIn.OpenReportsLibrary();
                            break;
                        case "OpenInputForms":
                            AddIn.OpenInputSchedulesLibrary();
                            break;
                        case "OpenRootFolder":
                            AddIn.OpenRootFolder();
                            break;
                        // Connection changes for a module go through that module's singleton
                        // connection manager rather than through AddIn; the second id is an
                        // alternate control for the same action.
                        case "ChangeFilesManagementConnection":
                        case "ChangeFilesManagementConnection2":
                            FilesManagementModuleConnectionManager.Instance.ChangeConnection();
                            break;

                        case "SaveMyReports":
                            AddIn.SaveMyReports();
                            break;

                        case "SaveMyInputForms":
                            AddIn.SaveMyInputForms();
                            break;

                        // The PAK variant saves through the same call as the ordinary reports
                        // save.
                        case "SaveReports":
                        case "SavePAKReports":
                            AddIn.SaveReports();
                            break;
                        case "SaveInputSchedules":
                            AddIn.SaveInputSchedules();
                            break;
                        case "EditWorkstatusButton":
                            AddIn.EditWorkstatus();
                            break;
                        case "DeleteReportButton":
                            AddIn.DeleteDynReport();
                            break;
                        case "FormatReportButton":
                            AddIn.IntelligentFormatting();
                            break;
                        // The plain button and the menu entry insert data through the same call.
                        case "InsertData":
                        case "InsertDataMenuButton":
                            AddIn.InsertData();
                            break;

                        case "InsertMember":
                            AddIn.InsertContextDisplayPropertyValue();
                            break;

                        case "InsertCommentMenuButton":
                            AddIn.InsertComment();
                            break;

                        case "WorkbookOptions":
                            AddIn.ShowLegacyWorkbookOptions();
                            break;

                        // The Office2003 flag decides whether the classic current-view pane or the
                        // task panes are toggled; no UI refresh follows either branch.
                        case "CustomTaskPaneToggleButton":
                            if (FPMXlGlobals.Office2003)
                                ClassicCurrentView.VisibleToggle();
                            else
                                AddIn.ToggleTaskPanes();
                            break;

                        case "SpecialCopy":
                            AddIn.SpecialCopy();
                            break;

                        case "SpecialPaste":
                            AddIn.SpecialPaste();
                            break;

                        case "ManageConnectionsButton":
                            AddIn.ConnectionManagerDialog();
                            break;
                        case "Logon":
                            AddIn.LogonLogoff();
                            break;

                        // Calculations

                        case "SpreadButton":
                            // The four calculation buttons share one entry point and differ only
                            // in the PlanningFunctions value passed.
                            AddIn.PlanningFunction(PlanningFunctions.Spread);
                            break;
                        case "TrendButton":
                            AddIn.PlanningFunction(PlanningFunctions.Trend);
                            break;
                        case "WeightButton":
                            AddIn.PlanningFunction(PlanningFunctions.Weight);
                            break;
                        case "DisaggregateButton":
                            AddIn.PlanningFunction(PlanningFunctions.Disaggregate);
                            break;

                        // Pathway
                        case "ExpandDefaultButton":
                            // The default expand button expands using the active sheet's stored
                            // expand mode setting, which the toggle buttons below change.
                            AddIn.ExpandToLower();
                            break;

                        // Each expand toggle first stores its ZoomInMode on the active sheet and
                        // then refreshes the UI. A full Invalidate, rather than InvalidateControl,
                        // makes Office query every control again, so all the expand toggles can
                        // show their pressed state afresh, not only the one clicked.
                        case "ExpandChildrenToggleButton":
                            AddIn.SetActiveSheetExpandToLowerLevel(ZoomInMode.ZoomOnChildren);
                            if (FPMXlGlobals.Office2003)
                                ClassicalMenu.UpdateAllClassicalMenu();
                            else
                                RibbonActionManager.RibbonUI.Invalidate();
                            break;
                        case "ExpandChildrenAndMemberToggleButton":
                            AddIn.SetActiveSheetExpandToLowerLevel(ZoomInMode.ZoomOnChildrenAndMember);
                            if (FPMXlGlobals.Office2003)
                                ClassicalMenu.UpdateAllClassicalMenu();
                            else
                                RibbonActionManager.RibbonUI.Invalidate();
                            break;
                        case "ExpandDescendantsToggleButton":
                            AddIn.SetActiveSheetExpandToLowerLevel(ZoomInMode.ZoomOnDescendants);
                            if (FPMXlGlobals.Office2003)
                                ClassicalMenu.UpdateAllClassicalMenu();
                            else
                                RibbonActionManager.RibbonUI.Invalidate();
                            break;
                        case "ExpandDescendantsAndMemberToggleButton":
                            AddIn.SetActiveSheetExpandToLowerLevel(ZoomInMode.ZoomOnDescendantsAndMember);
                            if (FPMXlGlobals.Office2003)
                                ClassicalMenu.UpdateAllClassicalMenu();
                            else
                                RibbonActionManager.RibbonUI.Invalidate();
                            break;
                        // The at-level mode also asks for the levels through
                        // DefineLevelsOfMemberAndDescendants. It does so after the mode is stored
                        // and before the UI is refreshed.
                        case "ExpandLevelDescendantsAndMemberToggleButton":
                            AddIn.SetActiveSheetExpandToLowerLevel(ZoomInMode.ZoomOnDescendantsAtLevel);
                            AddIn.DefineLevelsOfMemberAndDescendants();
                            if (FPMXlGlobals.Office2003)
                                ClassicalMenu.UpdateAllClassicalMenu();
                            else
                                RibbonActionManager.RibbonUI.Invalidate();
                            break;
                        case "ReportCollector":
                            // Collects and migrates the legacy reports, and uses its own module
                            // connection manager for the connection change below.
                            AddIn.CollectEVDREAndMigrate();
                            break;
                        case "ChangeEvdreMigrationConnection":
                            EvdreMigrationModuleConnectionManager.Instance.ChangeConnection();
                            break;

                        case "InsertEPMMemberIDInEPMFomulas":
                            AddIn.InsertEPMMemberIDInEPMFomulas();
                            break;

                        case "CollapseButton":
                            AddIn.ContractToHigher();
                            break;
                        case "KeepMemberButton":
                            AddIn.KeepMembers();
                            break;
                        case "EliminateMemberButton":
                            AddIn.EliminateMembers();
                            break;
                        case "MemberPropertiesButton":
                            AddIn.MemberProperties();
                            break;
                        case "UndoButton":
                            AddIn.UndoOneAction();
                            break;
                        // Starting or stopping the recorder changes UI state, so the same
                        // classic-menu-or-ribbon refresh follows as for the toggle buttons.
                        case "Recorder":
                            AddIn.StartStopRecorder();
                            if (FPMXlGlobals.Office2003)
                                ClassicalMenu.UpdateAllClassicalMenu();
                            else
                                RibbonActionManager.RibbonUI.Invalidate();
                            break;
                        case "CubeInfo":
                            AddIn.CubeInfo();
                            break;

                        // Member
                        case "CustomMembersDefaultButton":
                        // The default split button and the manage entry both open the custom
                        // member manager.
                        case "ManageCustomMembersButton":
                            AddIn.ManageCustomMembers();
                            break;
                        case "ImportCustomMembersButton":
                            AddIn.ImportCustomMembers();
                            break;
                        case "ExportCustomMembersButton":
                            AddIn.ExportCustomMembers();
                            break;

                        // Data

                        case "DrillThroughReloadFile":
                            AddIn.DrillThroughReloadFile();
                            break;
                        case "DisplayMDXButton":
                            AddIn.DisplayMDX();
                            break;
                        case "FlashInsertionButton":
                            AddIn.ManageFlashMovies();
                            break;
                        // The boolean selects between the direct scan (true) and the guided scan
                        // (false).
                        case "ScanForMemberRecognitionButton":
                            AddIn.ScanForMemberRecognition(true);
                            break;
                        case "ScanForMemberRecognitionButtonGuided":
                            AddIn.ScanForMemberRecognition(false);
                            break;
                        case "UserLog":
                            AddIn.UserLog();
                            break;

                        // Formula

                        case "FunctionWizardButton":
                            AddIn.DisplayFunctionWizard();
                            break;

                        // Options
                        case "OptionsDefaultButton":

                            // With no active workbook or no active Excel container there is no
                            // sheet to configure, so the legacy workbook options are shown instead
                            // of the local options. The UI is refreshed after either branch.
                            if (AddInStateManager.CurrentStateCompliesTo(AddInState.AddInState.NoActiveWorkbookOrNoExcelActiveContainer))
                            {
                                AddIn.ShowLegacyWorkbookOptions();
                            }
                            else
                            {
                                AddIn.LocalOptions();
                            }
                            if (FPMXlGlobals.Office2003)
                                ClassicalMenu.UpdateAllClassicalMenu();
                            else
                                RibbonActionManager.RibbonUI.Invalidate();
                            break;
                        case "CurrentViewOptionsButton":
                            AddIn.CurrentViewOptions();
                            break;
                        // The sheet, Word and presentation options buttons share LocalOptions, and
                        // the UI is refreshed afterwards.
                        case "SheetOptionsButton":
                        case "WordOptionsButton":
                        case "PresentationOptionsButton":
                            AddIn.LocalOptions();
                            if (FPMXlGlobals.Office2003)
                                ClassicalMenu.UpdateAllClassicalMenu();
                            else
                                RibbonActionManager.RibbonUI.Invalidate();
                            break;
                        case "GlobalOptionsButton":
                            AddIn.DisplayGlobalOptions();
                            break;
                        case "VisibilityOptionsButton":
                            AddIn.DisplayVisibilityOptions();
                            break;

                        // Info
                        case "AboutButton":
                        // The general and Data Manager variants of About and Help share one action
                        // each.
                        case "DataManagerAboutButton":
                            AddIn.DisplayAbout();
                            break;
                        case "DataManagerHelpButton":
                        case "HelpButton":
                            AddIn.DisplayHelp();
                            break;
                        // The Data Manager updates button passes true and the general Updates
                        // button passes false; nothing else differs between the two.
                        case "DataManagerUpdatesButton":
                            AddIn.CheckForUpdate(true);
                            break;
                        case "Updates":
                            AddIn.CheckForUpdate(false);
                            break;
     
                        //Smart Report Center
                        case "MigrateReportButton":
                            // Migration either converts the report in place or creates a new
                            // report, depending on the button.
                            AddIn.MigrateReport();
                            break;
                        case "MigrateToNewReportButton":
                            AddIn.MigrateToNewReport();
                            break;
                        // Data Manager
                        case "DataManagerLogonButton":
                            {
                                AddIn.DataManagerLogon();
                            } break;
                        case "RunPackageMenuButton":
                        // Menu and default-button variants run packages and show package status
                        // through the same calls.
                        case "RunPackageDefaultButton":
                            AddIn.RunPackage();
                            break;
                        case "RunPackageLinkMenuButton":
                            AddIn.RunPackageLink();
                            break;
                        case "DataPreview":
                            AddIn.DataPreview();
                            break;
                        case "ClearSavedPromptValues":
                            AddIn.ClearSavedPromptValues();
                            break;
                        case "ChangeDataManagerConnection":
                            DataManagerModuleConnectionManager.Instance.ChangeConnection();
                            break;
                        case "CopyConversionFile":
                            AddIn.CopyConversionFile();
                            break;
                        case "CopyTransformationFile":
                            AddIn.CopyTransformationFile();
                            break;
                        case "OrganizePackageList":
                            AddIn.OrganizePackageList();
                            break;
                        case "OrganizePackageLinkList":
                            AddIn.OrganizePackageLinkList();
                            break;
                        case "OrganizeDeltaInitialization":
                            AddIn.OrganizeDeltaInitialization();
                            break;
                        case "ViewPackageStatusButton":
                        case "ViewStatusDefaultButton":
                            AddIn.PackageStatus();
                            break;
                        case "ViewPackageLinkStatusButton":
                            AddIn.PackageLinkStatus();
                            break;
                        case "ViewScheduleStatusButton":
                            AddIn.ScheduleStatus();
                            break;
                        case "FileUpload":
                            AddIn.FileUpload();
                            break;
                        case "FileDownload":
                            AddIn.FileDownload();
                            break;

                        // The transformation file and conversion file actions each map to their
                        // own AddIn call, with no shared arguments.
                        case "NewTransformationFile":
                            AddIn.NewTransformationFile();
                            break;

                        case "ManageTransformationFiles":
                            AddIn.ManageTransformationFiles();
                            break;

                        case "ValidateTransformationFile":
                            AddIn.ValidateTransformationFile();
                            break;
                        case "ValidateServerTransformationFile":
                            AddIn.ValidateServerTransformationFile();
                            break;

                        case "NewConversionFile":
                            AddIn.NewConversionFile();
                            break;

                        case "ManageConversionFiles":
                            AddIn.ManageConversionFiles();
                            break;

                        case "ValidateConversionFile":
                            AddIn.ValidateConversionFile();
                            break;

                        case "NewConversionSheet":
                            AddIn.NewConversionSheet();
                            break;

                        // Books
                        case "BookPublicationWizardButton":
                            {
                                // These book cases use braced blocks, but they behave the same as
                                // the unbraced cases around them.
                                AddIn.BookPublicationWizard();
                            } break;
                        case "OfflineDstribWizardButton":
                            {
                                AddIn.OfflineDstribWizardButton();
                            } break;

                        case "CollectionWorksheetGeneration":
                            {
                                AddIn.WorksheetGenerationButton();
                            } break;

                        case "CollectionWizardButton":
                            {
                                AddIn.CollectionWizardButton();
                            } break;

                        case "NewBookMenuButton":
                            AddIn.NewBookDefinition();
                            break;
                        case "EditBookMenuButton":
                            AddIn.EditBookDefinition();
                            break;
                        case "SaveBookMenuButton":
                            AddIn.SaveBookDefinition();
                            break;
                        case "SaveAsBookMenuButton":
                            AddIn.SaveBookDefinitionAs();
                            break;
                        case "ValidateBookMenuButton":
                            AddIn.ValidateBookDefinition();
                            break;
                        case "NewDistributionMenuButton":
                            AddIn.NewDistributionList();
                            break;
                        case "EditDistributionMenuButton":
                            AddIn.EditDistributionList();
                            break;
                        case "SaveDistributionMenuButton":
                            AddIn.SaveDistributionList();
                            break;
                        case "SaveAsDistributionMenuButton":
                            AddIn.SaveDistirbutionListAs();
                            break;
                        case "ValidateDistributionMenuButton":
                            AddIn.ValidateDistributionList();
                            break;
                        case "ChangeBooksConnection":
                        // The books module has two ids that lead to its connection change, as the
                        // files management module does.
                        case "ChangeBooksConnection2":
                            BooksModuleConnectionManager.Instance.ChangeConnection();
                            break;

                        // Review
                        case "AddNewCommentButton":
                            AddIn.AddNewComment();
                            break;
                        case "FindCommentsButton":
                            AddIn.FindComments();
                            break;
                        case "OpenJournals":
                            AddIn.OpenJournals();
                            break;

                        // Links
                        case "AddDataCellLink":
                            AddIn.AddDataCellLink();
                            break;
                        case "AddMemberCellLink":
                            AddIn.AddMemberCellLink();
                            break;
                        case "AddReportCellLink":
                            AddIn.AddReportCellLink();
                            break;
                        case "DelDataCellLink":
                            AddIn.DelDataCellLink();
                            break;
                        case "DelMemberCellLink":
                            AddIn.DelMemberCellLink();
                            break;
                        case "DelReportCellLink":
                            AddIn.DelReportCellLink();
                            break;
                        case "FollowLink":
                            AddIn.FollowLink();
                            break;

                        // Validate Data
                        case "ValidateData":
                            AddIn.ValidateData();
                            break;

                        // Cache
                        case "ClearMetaDataCache":
                            AddIn.ClearMetaDataCaches();
                            break;
                        case "RefreshMetadatas":
                            AddIn.RefreshMetadatas();
                            break;

                        // BPC 5.5 Web Services
                        case "PublishWorkbookButton":
                            // Publishing the document and publishing in the content library are
                            // separate actions; the test id has its own call.
                            AddIn.PublishOfficeDocument();
                            break;

                        case "ContentLibraryButton":
                            AddIn.PublishInContentLibrary();
                            break;

                        case "TestAddDocumentWebFeature":
                            AddIn.TestAddDocumentWebFeature();
                            break;

                        // Prompt

                        case "PromptDefaultVariablesButton":
                            // The default prompt button and "PromptActiveQuery" both prompt for
                            // the active query only; "PromptAllQueries" prompts for all queries.
                            AddIn.PromptVariables(PrompVariableMode.ActiveQuery);
                            break;

                        case "PromptActiveQuery":
                            AddIn.PromptVariables(PrompVariableMode.ActiveQuery);
                            break;

                        case "PromptAllQueries":
                            AddIn.PromptVariables(PrompVariableMode.All);
                            break;

                        // This id comes from the button appended by
                        // RibbonGetChangeInputModeMenuContent, whose onAction is RibbonOnAction.
                        // It reaches this case with false as the argument.
                        case "ChangeAccessModeAllConnectionsButton":
                            AddIn.ChangeAccessModeForAllQueries(false);
                            break;
                        default:
                            // some more actions might be provided by addins
                            AddIn.ExecuteUICommand(controlId);

                            // ExecuteUICommand has already been called for any id that no case
                            // matched. A plugin command is then also forwarded to every extension,
                            // so such an id reaches both paths.
                            if (AddInCommandManager.HasPlugInCommand(ribbonControl.Id))
                            {
                                foreach (IEpmRibbonExtensibility ribbonExtensibility in RibbonReader.RibbonReader.Extensions)
                                {
                                    ribbonExtensibility.RibbonOnAction(ribbonControl);
                                }
                            }

                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the user first sees a generic error dialog, then the exception is
                // logged under Connection. An info line under AnalyzerOne follows, built from the
                // format "{0}{1}{2}{1}{3}", where {1} (the newline) is used twice. It reads
                // "Error", a newline, the unknown-error resource text, a newline and the exception
                // message.
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Resources.UnknownError, ex);

                LogTraceHelper.Error(LoggingCategory.Connection, ex);

                LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, Resources.UnknownError, ex.Message);
            }
        }
        /// <summary>
        /// Handles drill-through menu entries. It always returns an empty string, whether the
        /// action succeeded or failed, and exceptions are only logged under AnalyzerOne. The two
        /// fixed ids drill to a table: false targets the browser and true targets Excel. Other ids
        /// are told apart by prefix, and the control's Tag carries the drill target.
        /// </summary>
        public string ExecuteDrillThrough(IRibbonControl ribbonControl)
        {
            try
            {
                string id = ribbonControl.Id;

                switch (id)
                {
                    case "DrillKeyToBrowser":
                        AddIn.DrillThroughToTable(false);
                        break;

                    case "DrillKeyToExcel":
                        AddIn.DrillThroughToTable(true);
                        break;

                    default:
                        // The prefixes are tested in order, and any id matching neither is treated
                        // as a URL drill. For example, "DrillCubeID2" calls DrillThroughToCube
                        // with its Tag, while an id with any other text calls DrillThroughToURL.
                        if (id.StartsWith("DrillCubeID"))
                        {
                            AddIn.DrillThroughToCube(ribbonControl.Tag);
                        }
                        else if (id.StartsWith("DrillSAPTableID"))
                        {
                            AddIn.DrillThroughToSAPTable(ribbonControl.Tag);
                        }
                        else
                        {
                            AddIn.DrillThroughToURL(ribbonControl.Tag);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {  
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }

            return string.Empty;
        }
        /// <summary>
        /// The toggle's new pressed state is inverted into the data-entry flag. Pressed true calls
        /// ChangeAccessModeForQuery with the alias and false, and pressed false passes true. The
        /// alias is the Tag that RibbonGetChangeInputModeMenuContent writes on each toggle button.
        /// The empty return value carries no information.
        /// </summary>
        public string ChangeQueryAccessMode(IRibbonControl ribbonControl, bool pressed)
        {
            bool dataEntryEnabled = !pressed;
            string queryAlias = ribbonControl.Tag;
            AddIn.ChangeAccessModeForQuery(queryAlias, dataEntryEnabled);
            return string.Empty;
        }
        /// <summary>
        /// Builds the inner XML of a dynamic menu that lists one toggle button per qualifying query
        /// and, when needed, a button that applies a change to all queries. When no connection
        /// supports read-only data entry, the result is the bare "menu" element with no children.
        /// </summary>
        private string RibbonGetChangeInputModeMenuContent()
        {
            XmlDocument xmlDocument = new XmlDocument();
            XmlElement rootXmlElement = xmlDocument.CreateElement("menu");
            // The customUI namespace is set on the root as an xmlns attribute; the child elements
            // are created without an explicit namespace.
            rootXmlElement.SetAttribute("xmlns", @"http://schemas.microsoft.com/office/2006/01/customui");
            xmlDocument.AppendChild(rootXmlElement);

            if (ConnectionManager.HasConnectionWithDataEntryReadOnlySupport())
            {
                // queryIndex counts only buttons actually emitted, across all connections
                // together. Two connections with two and one qualifying applications yield the ids
                // QueryInstance0, QueryInstance1 and QueryInstance2, with no gaps for skipped
                // applications.
                int queryIndex = 0;
                bool isThereAnyDisabledQueryWhichSupportsDataEntry = false;
                // we only support actions for firefly connections at the moment
                foreach (var connectionEntry in ConnectionManager.GetAllInitializedConnections())
                {
                    // Connections that are not IPlanningFunctionConnection, or that report no
                    // query with read-only support, contribute nothing.
                    IPlanningFunctionConnection bpcLightConnection = connectionEntry.Value as IPlanningFunctionConnection;
                    if (bpcLightConnection != null)
                    {
                        if (!bpcLightConnection.HasQueryWithDataEntryReadOnlySupport)
                        {
                            continue;
                        }

                        // The application list is fetched through IConnection on the same object;
                        // a null or empty list skips the connection.
                        ReadOnlyCollection<OlapApplication> applicationContainers = ((IConnection)bpcLightConnection).GetApplicationList();

                        if (applicationContainers == null || applicationContainers.Count == 0)
                        {
                            continue;
                        }

                        foreach (OlapApplication olapApplication in applicationContainers)
                        {
                            // Only Firefly applications that support read-only data entry get a
                            // button; other application types are skipped.
                            FireflyOlapApplication fireflyOlapApplication = olapApplication as FireflyOlapApplication;
                            if (fireflyOlapApplication != null)
                            {
                                if (fireflyOlapApplication.SupportsDataEntryReadOnly)
                                {
                                    // The alias is looked up by application name and used both as
                                    // the visible label and as the Tag that ChangeQueryAccessMode
                                    // reads back.
                                    string alias = VariableContainerList.Instance.GetQueryAlias(fireflyOlapApplication.ApplicationName);
                                    string id = "QueryInstance" + queryIndex;
                                    // The pressed state is recorded under the same id the button
                                    // carries, and it equals the application's current data-entry
                                    // flag at build time.
                                    FPMXLClient.RibbonUtilies.RibbonActionManager.SetPressed(id, fireflyOlapApplication.IsDataEntryEnabled);

                                    // One application with data entry disabled is enough to make
                                    // the all-connections button appear below.
                                    if (!fireflyOlapApplication.IsDataEntryEnabled)
                                    {
                                        isThereAnyDisabledQueryWhichSupportsDataEntry = true;
                                    }

                                    XmlElement buttonElement = xmlDocument.CreateElement("toggleButton");
                                    buttonElement.SetAttribute("id", id);
                                    buttonElement.SetAttribute("tag", alias);
                                    buttonElement.SetAttribute("label", alias);
                                    // These attributes name callback methods of this class that
                                    // Office calls by name, so renaming those methods breaks the
                                    // menu.
                                    buttonElement.SetAttribute("onAction", "ChangeQueryAccessMode");
                                    buttonElement.SetAttribute("getPressed", "RibbonGetPressed");

                                    rootXmlElement.AppendChild(buttonElement);

                                    ++queryIndex;
                                }
                            }
                        }
                    }
                }

                // The extra button is added only when at least one listed application has data
                // entry disabled. Its label, supertip and image come from callbacks, and its click
                // reaches RibbonOnAction's ChangeAccessModeAllConnectionsButton case.
                if (isThereAnyDisabledQueryWhichSupportsDataEntry)
                {
                    XmlElement buttonElement = xmlDocument.CreateElement("button");
                    buttonElement.SetAttribute("id", "ChangeAccessModeAllConnectionsButton");
                    buttonElement.SetAttribute("getLabel", "RibbonGetLabel");
                    buttonElement.SetAttribute("getSupertip", "RibbonGetDescription");
                    buttonElement.SetAttribute("onAction", "RibbonOnAction");
                    buttonElement.SetAttribute("getImage", ControlBase.GetImageMethodStatic(true));

                    rootXmlElement.AppendChild(buttonElement);
                }
            }

            // The serialized document, with the root "menu" element and its children, is what the
            // ribbon receives as the dynamic menu content.
            return xmlDocument.OuterXml;
        }
        
        #endregion
    }
}
