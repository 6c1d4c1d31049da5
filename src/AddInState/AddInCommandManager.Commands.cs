/*
 * Builds the command table that AddInCommandManager keeps in _addInCommands. InitializeCommands
 * composes cumulative AddInState masks and passes them, with space-separated control ids, to Add.
 * Add registers one AddInCommand per id. Each command carries an enabling mask, a visibility mask,
 * optional delegates for runtime checks and a list of BpcTasks. Add runs CheckBpcSecurity against
 * AddInBpcSecurityManager.TaskList as each command is built, so the outcome depends on that task
 * list at the moment InitializeCommands runs.
 */
using System;
using System.Collections.Generic;
using FPMXLClient.Common;
using FPMXLClient.Logging;
using FPMXLClient.Persistence;
using FPMXLClient.UILayer;
using FPMXLClient.UILayer.UI;
using FPMXLClient.RibbonUtilies;

namespace FPMXLClient.AddInState
{
    public static partial class AddInCommandManager
    {
        /// <summary>
        /// The table of the core commands: for each control id the add-in states it needs to be enabled, the states
        /// it needs to be shown, and the BPC tasks of which the user needs one. The states are those that
        /// AddInStateManager keeps (LockedSheet and LockedBook are set while the sheet and the book are NOT protected).
        /// </summary>
        private static void InitializeCommands()
        {
            // always is the empty mask and requires no state. It equals the default visibility
            // that Add uses when none is given.
            const AddInState always = 0;
            const AddInState xl = AddInState.ExcelApp;
            const AddInState doc = AddInState.HasOpenedDoc;
            // Each mask includes the one before it. For example, report is HasOpenedDoc |
            // NavigationMode | HasConnection | WithCurrentReport, and editable adds LockedSheet
            // and LockedBook on top of that.
            const AddInState online = doc | AddInState.NavigationMode;
            const AddInState conn = online | AddInState.HasConnection;
            const AddInState report = conn | AddInState.WithCurrentReport;
            const AddInState editable = report | AddInState.LockedSheet | AddInState.LockedBook;
            // memberCell builds on editable, while dataCell builds on report. So data-cell
            // commands do not need LockedSheet or LockedBook.
            const AddInState memberCell = editable | AddInState.WithnoParentSiblings;
            const AddInState dataCell = report | AddInState.WithAttributes;
            // bpc, query and evdre each branch off conn, so each one needs a connection plus its
            // own single state.
            const AddInState bpc = conn | AddInState.BPC;
            const AddInState query = conn | AddInState.HasFireFlyConnection;
            const AddInState evdre = conn | AddInState.EvdreDetected;
            // These delegates are evaluated at call time. The sheet commands pass (false, false)
            // to SubmitButtonShouldBeActivated and the book commands pass (true, true).
            Func<bool> sheetSubmit = () => AddInStateManager.SubmitButtonShouldBeActivated(false, false);
            Func<bool> bookSubmit = () => AddInStateManager.SubmitButtonShouldBeActivated(true, true);
            // evdreSupported is passed as the visibility delegate, the fifth argument of Add, not
            // as an enabling check.
            Func<bool> evdreSupported = () => FPMXlGlobals.SupportEVDRE;

            // Groups, menus and tabs
            Add("ReportsGroup AnalysisGroup CollaborationGroup ToolsGroup MoreTools AboutMenu UndoRedoGroup Open Save AddLinkMenu SubmitDataGroup Test", always);
            Add("BookMenu DistributionMenu OrganizeMenu TransformationFileMenu ConversionFileMenu DataManagerTab DataManagerAboutMenu", always, xl);

            // Connections, options, information
            Add("Logon ManageConnectionsButton OptionsDefaultButton GlobalOptionsButton VisibilityOptionsButton IDS_PAUSEREFRESH UserLog ClearMetaDataCache", always);
            Add("AboutButton HelpButton Updates DataManagerAboutButton DataManagerHelpButton DataManagerUpdatesButton DataManagerLogonButton", always);
            Add("CustomTaskPaneToggleButton FunctionWizardButton Recorder FlashInsertionButton DisplayLinkSymbol FollowLink", doc);
            Add("SheetOptionsButton WorkbookOptions WorkSheetTypeDropDownControl", doc, xl);
            Add("WordOptionsButton", doc, AddInState.WordApp);
            Add("PresentationOptionsButton", doc, AddInState.PowerPointApp);
            // Enabling needs an open document plus WorkOffLineUnlock. Visibility needs the Excel
            // application plus BasicAddIn.
            Add("WorkOfflineButton", doc | AddInState.WorkOffLineUnlock, xl | AddInState.BasicAddIn);
            Add("CurrentViewOptionsButton RefreshMetadatas CubeInfo UndoButton FindCommentsButton", conn);
            // Both masks are empty, so whether the button is shown rests entirely on
            // DisplayButtonToReloadXmlDrillThroughFile.
            Add("DrillThroughReloadFile", always, always, null, () => FPMXlGlobals.DisplayButtonToReloadXmlDrillThroughFile);

            // Server documents
            Add("OpenMyReports OpenRootFolder OpenServerFolder ChangeFilesManagementConnection ChangeFilesManagementConnection2", always);
            Add("OpenMyInputForms OpenInputForms OpenReports", always, xl);
            Add("SaveMyReports SaveReports SavePAKReports", doc);
            Add("SaveMyInputForms SaveInputSchedules", doc, xl);

            // Reports
            Add("NewReportButton InsertData InsertMember InsertDataMenuButton ResfreshActiveReport ResfreshWorksheet RefreshDefaultButton", conn);
            Add("RefreshReportsDataOnly ResfreshWorkbook", conn, xl);
            Add("EditReportButton SpecialCopy DisplayMDXButton AddReportCellLink DelReportCellLink DelMemberCellLink DelDataCellLink", report);
            Add("ResfreshSelectedCells", report, xl);
            Add("DeleteReportButton SpecialPaste", editable);
            Add("FormatReportButton InsertEPMMemberIDInEPMFomulas", editable, xl);
            // The scan commands take conn plus the two lock states but not WithCurrentReport, so
            // they work without a current report.
            Add("ScanForMemberRecognitionButton ScanForMemberRecognitionButtonGuided", conn | AddInState.LockedSheet | AddInState.LockedBook, xl);
            Add("CollectionWorksheetGeneration ReportCollector ChangeEvdreMigrationConnection", online, xl);
            Add("PromptActiveQuery PromptDefaultVariablesButton", query | AddInState.DefaultHasVariables);
            Add("PromptAllQueries", query | AddInState.AllQueriesHasVariables, xl);
            Add("ChangeAccessModeToggleButton ChangeAccessModeAllConnectionsButton", conn | AddInState.HasOneDataEntryReadOnlyConnection, xl);

            // EVDRE
            Add("ResfreshWorksheetEvdre ResfreshWorkbookEvdre ResfreshSelectedCellsEvdre ExpandWorksheetEvdre ExpandWorkbookEvdre RefreshDefaultButtonEvdre ExpandDefaultButtonEvdre", evdre, xl, null, evdreSupported);
            Add("MigrateReportButton MigrateToNewReportButton", evdre | AddInState.LockedSheet | AddInState.LockedBook, xl, null, evdreSupported);

            // Analysis
            Add("ExpandDefaultButton CollapseButton KeepMemberButton EliminateMemberButton MemberPropertiesButton AddMemberCellLink", memberCell, xl);
            Add("ExpandChildrenAndMemberToggleButton ExpandChildrenToggleButton ExpandDescendantsAndMemberToggleButton ExpandDescendantsToggleButton ExpandLevelDescendantsAndMemberToggleButton", doc, xl);
            Add("CustomMembersSplitButton CustomMembersDefaultButton ManageCustomMembersButton ImportCustomMembersButton ExportCustomMembersButton", conn, xl);
            Add("DrillThroughMenu AddDataCellLink AddNewCommentButton InsertCommentMenuButton", dataCell, xl);

            // Planning and data input
            Add("SubmitSheetDataButton SubmitAndRefreshSheetDataButton TransferWorksheet", always, xl, sheetSubmit);
            Add("SubmitWorkbookDataButton SubmitAndRefreshWorkbookDataButton SubmitAndRefreshDefaultButton TransferDefaultButton TransferWorkbook", always, xl, bookSubmit);
            // A method group is passed here as the Func<bool> enabling check.
            Add("TransferRollback", always, xl, AddInStateManager.RollbackTransferedDataButtonShouldBeActivated);
            Add("SpreadButton TrendButton WeightButton", dataCell | AddInState.HasInputableDoc, xl);
            Add("DisaggregateButton", dataCell | AddInState.HasInputableDoc | AddInState.SupportsDisaggregation, xl);
            Add("LockCells", report | AddInState.WithLockableCells, xl);
            Add("UnlockCells", report | AddInState.WithUnlockableCells, xl);
            Add("CommitChangesButton AbortChangesButton", conn | AddInState.PlanningSession, xl);
            Add("EditWorkstatusButton", conn | AddInState.HasWorkstatus);

            // Collaboration (planning and consolidation server)
            Add("ValidateData OpenJournals BPFCustomToggleButton DefaultPublishButton PublishWorkbookButton ContentLibraryButton TestAddDocumentWebFeature", bpc);

            // Books and distribution (the commands ask for the books connection themselves)
            Add("BookPublicationWizardButton NewBookMenuButton EditBookMenuButton OfflineDstribWizardButton CollectionWizardButton NewDistributionMenuButton EditDistributionMenuButton", online, xl);
            Add("SaveBookMenuButton SaveAsBookMenuButton ValidateBookMenuButton SaveDistributionMenuButton SaveAsDistributionMenuButton ValidateDistributionMenuButton", online, xl);
            Add("ChangeBooksConnection ChangeBooksConnection2", always, xl);

            // Data Manager (the commands ask for the Data Manager connection themselves; organizing needs a task)
            Add("RunPackageDefaultButton RunPackageMenuButton RunPackageLinkMenuButton ViewPackageStatusButton ViewStatusDefaultButton ViewPackageLinkStatusButton ViewScheduleStatusButton", online, xl);
            Add("FileUpload FileDownload DataPreview CopyTransformationFile CopyConversionFile ValidateTransformationFile ValidateConversionFile NewConversionSheet", online, xl);
            Add("ClearSavedPromptValues ChangeDataManagerConnection", always, xl);
            // Both delegates are passed as null only to reach the params array, whose tasks become
            // the command's BpcRequirements.
            Add("NewTransformationFile ManageTransformationFiles NewConversionFile ManageConversionFiles", online, xl, null, null, BpcTasks.ManageMapping);
            Add("ValidateServerTransformationFile", online, xl, null, null, BpcTasks.DataManagementValidate);
            // This command lists two tasks, OrganizePackageList and PackageManagement.
            Add("OrganizePackageList", online, xl, null, null, BpcTasks.OrganizePackageList, BpcTasks.PackageManagement);
            Add("OrganizePackageLinkList", online, xl, null, null, BpcTasks.PackageManagement);
            Add("OrganizeDeltaInitialization", online, xl, null, null, BpcTasks.AdminDeltaInitialization);
        }

        /// <summary>
        /// Adds one command per control id (ids separated by spaces) with the same requirements.
        /// </summary>
        private static void Add(string controlIds, AddInState requirements, AddInState visibility = 0, Func<bool> enabled = null, Func<bool> visible = null, params BpcTasks[] bpcTasks)
        {
            // RemoveEmptyEntries makes doubled or trailing spaces in the id list harmless.
            foreach (string controlId in controlIds.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Every command gets UserPreferenceDisplay = true. BpcRequirements is a new list
                // built from the params array, and it is empty when no tasks are passed.
                AddInCommand command = new AddInCommand(controlId)
                {
                    AddInRequirements = requirements,
                    AddInVisibility = visibility,
                    FuncAddInRequirements = enabled,
                    FuncAddInVisibility = visible,
                    BpcRequirements = new List<BpcTasks>(bpcTasks),
                    UserPreferenceDisplay = true
                };
                // The security check runs on the fully built command, before it is stored under
                // its control id.
                CheckBpcSecurity(command, AddInBpcSecurityManager.TaskList);
                _addInCommands.Add(controlId, command);
            }
        }
    }
}
