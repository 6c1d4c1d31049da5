/*
 * Turns each kind of action link into an executor object that will later perform an add-in
 * operation in the Office client, such as opening a data manager dialog, running a package,
 * refreshing or submitting sheet data, or opening a server file. Target builders receive the
 * actions manager passed to the constructor, while related builders receive only the link,
 * EmptyActionLink.Instance and, in most cases, a string identifier. Most builders create an
 * EPMAddInAutomation and wrap a call to it, or to a static AddIn method, in a lambda, so the UI
 * call runs only when the returned executor invokes that delegate. The file-opening builders
 * instead return generic executors built from the actions manager and link alone, and the referral
 * and quick launch builders pick their executor class from the server connection at build time.
 */
using System;
using FPMXLClient.Actions.Data;
using FPMXLClient.Actions.Data.Model;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Executors.Actions;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using FPMXLClient.Books;

namespace FPMXLClient
{
    /// <summary>
    /// Each override is matched to the link type of its argument by C# overload resolution on the
    /// compile-time type; target executors wrap one link, while related executors pair the link
    /// with a second one, which here is always the empty link.
    /// </summary>
    public class OfficeActionLinkExecutorFactory : ActionLinkExecutorFactory
    {
        /// <summary>
        /// Assigned only in the constructor and handed to every target executor built here; the
        /// referral and quick launch builders also read its server connection, while no related
        /// executor receives it.
        /// </summary>
        private ActionsManager _actionsManager;

        /// <summary>
        /// Rejects a null manager up front, so every builder below can dereference _actionsManager
        /// without its own check; the factory keeps no other state, so one instance can build
        /// executors repeatedly.
        /// </summary>
        public OfficeActionLinkExecutorFactory(ActionsManager actionsManager)
        {
            // Failing here reports the bad argument at construction, rather than later when a
            // target executor or a PAK builder first uses the manager.
            if (actionsManager == null)
            {
                throw new ArgumentNullException("actionsManager");
            }

            _actionsManager = actionsManager;
        }
        #region DataManager

        /// <summary>
        /// The lambda ignores its argument and only opens the download dialog; the data-manager
        /// executor class is used, and the actions manager goes with it.
        /// </summary>
        public override TargetActionLinkExecutor<DataDownloadActionLink> BuildTarget(DataDownloadActionLink actionLink)
        {
            // A new automation object is made on every call and captured by the lambda, so each
            // executor holds its own instance; the dialog call itself waits until the executor
            // invokes the delegate.
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            return new SimpleDataManagerTargetActionLinkExecutor<DataDownloadActionLink>(_actionsManager, actionLink, a => uiMacro.DataManagerOpenFileDownloadDialog());
        }

        /// <summary>
        /// The related delegate takes two arguments, the link and a second value named c, and
        /// ignores both; "FileDownload" is the identifier passed alongside, a pattern every
        /// BuildRelated below follows except the two drill-through builders, which pass no
        /// identifier.
        /// </summary>
        public override RelatedActionLinkExecutor<DataDownloadActionLink, EmptyActionLink> BuildRelated(DataDownloadActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            return new SimpleRelatedActionLinkExecutor<DataDownloadActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance, (a, c) => uiMacro.DataManagerOpenFileDownloadDialog(), "FileDownload");
        }

        /// <summary>
        /// Upload mirrors the download pair above, differing only in the dialog method and the
        /// "FileUpload" identifier.
        /// </summary>
        public override TargetActionLinkExecutor<DataUploadActionLink> BuildTarget(DataUploadActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            return new SimpleDataManagerTargetActionLinkExecutor<DataUploadActionLink>(_actionsManager, actionLink, a => uiMacro.DataManagerOpenFileUploadDialog());
        }

        public override RelatedActionLinkExecutor<DataUploadActionLink, EmptyActionLink> BuildRelated(DataUploadActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            return new SimpleRelatedActionLinkExecutor<DataUploadActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance, (a, c) => uiMacro.DataManagerOpenFileUploadDialog(), "FileUpload");
        }

        /// <summary>
        /// Preview follows the same pair shape, opening the data preview dialog with identifier
        /// "DataPreview".
        /// </summary>
        public override TargetActionLinkExecutor<DataPreviewActionLink> BuildTarget(DataPreviewActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            return new SimpleDataManagerTargetActionLinkExecutor<DataPreviewActionLink>(_actionsManager, actionLink, a => uiMacro.DataManagerOpenDataPreviewDialog());
        }

        public override RelatedActionLinkExecutor<DataPreviewActionLink, EmptyActionLink> BuildRelated(DataPreviewActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            return new SimpleRelatedActionLinkExecutor<DataPreviewActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance, (a, c) => uiMacro.DataManagerOpenDataPreviewDialog(), "DataPreview");
        }

        /// <summary>
        /// The schedule status and package status pairs follow the same shape; their related
        /// identifiers end in "Button", unlike the download, upload and preview identifiers.
        /// </summary>
        public override TargetActionLinkExecutor<ViewScheduleStatusActionLink> BuildTarget(ViewScheduleStatusActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            return new SimpleDataManagerTargetActionLinkExecutor<ViewScheduleStatusActionLink>(_actionsManager, actionLink, a => uiMacro.DataManagerOpenScheduleStatusDialog());
        }

        public override RelatedActionLinkExecutor<ViewScheduleStatusActionLink, EmptyActionLink> BuildRelated(ViewScheduleStatusActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            return new SimpleRelatedActionLinkExecutor<ViewScheduleStatusActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance, (a, c) => uiMacro.DataManagerOpenScheduleStatusDialog(), "ViewScheduleStatusButton");
        }

        public override TargetActionLinkExecutor<ViewPackageStatusActionLink> BuildTarget(ViewPackageStatusActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            return new SimpleDataManagerTargetActionLinkExecutor<ViewPackageStatusActionLink>(_actionsManager, actionLink, a => uiMacro.DataManagerOpenViewStatusDialog());
        }

        public override RelatedActionLinkExecutor<ViewPackageStatusActionLink, EmptyActionLink> BuildRelated(ViewPackageStatusActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            return new SimpleRelatedActionLinkExecutor<ViewPackageStatusActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance, (a, c) => uiMacro.DataManagerOpenViewStatusDialog(), "ViewPackageStatusButton");
        }

        /// <summary>
        /// Opens the run-package dialog without choosing a package; the specific-package builder
        /// below runs one directly instead.
        /// </summary>
        public override TargetActionLinkExecutor<RunUserPackageActionLink> BuildTarget(RunUserPackageActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            return new SimpleDataManagerTargetActionLinkExecutor<RunUserPackageActionLink>(_actionsManager, actionLink, a => uiMacro.DataManagerOpenRunPackageDialog());
        }

        public override RelatedActionLinkExecutor<RunUserPackageActionLink, EmptyActionLink> BuildRelated(RunUserPackageActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            return new SimpleRelatedActionLinkExecutor<RunUserPackageActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance, (a, c) => uiMacro.DataManagerOpenRunPackageDialog(), "RunPackageDefaultButton");
        }

        /// <summary>
        /// No related builder for this link type is overridden in this factory, so only a target
        /// executor is produced here.
        /// </summary>
        public override TargetActionLinkExecutor<RunSpecificPackageActionLink> BuildTarget(RunSpecificPackageActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            // PackageId, GroupId and TeamId are read from the delegate's argument a when it runs,
            // not when the executor is built, and are forwarded in that order to the run call.
            return new SimpleDataManagerTargetActionLinkExecutor<RunSpecificPackageActionLink>(_actionsManager, actionLink, a => uiMacro.DataManagerRunPackage(a.Parameters.PackageId, a.Parameters.GroupId, a.Parameters.TeamId));
        }

        #endregion

        #region Package link related

        /// <summary>
        /// Opens the data manager itself rather than one of its dialogs.
        /// </summary>
        public override TargetActionLinkExecutor<DataManagerActionLink> BuildTarget(DataManagerActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            return new SimpleDataManagerTargetActionLinkExecutor<DataManagerActionLink>(_actionsManager, actionLink, a => uiMacro.DataManagerOpen());
        }

        /// <summary>
        /// Opens the run dialog for package links, as the status builder below opens the link
        /// status dialog.
        /// </summary>
        public override TargetActionLinkExecutor<RunPackageLinkActionLink> BuildTarget(RunPackageLinkActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            return new SimpleDataManagerTargetActionLinkExecutor<RunPackageLinkActionLink>(_actionsManager, actionLink, a => uiMacro.DataManagerOpenRunPackageLinkDialog());
        }

        public override TargetActionLinkExecutor<ViewPackageLinkStatusActionLink> BuildTarget(ViewPackageLinkStatusActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            return new SimpleDataManagerTargetActionLinkExecutor<ViewPackageLinkStatusActionLink>(_actionsManager, actionLink, a => uiMacro.DataManagerOpenViewLinkStatusDialog());
        }

        public override RelatedActionLinkExecutor<ViewPackageLinkStatusActionLink, EmptyActionLink> BuildRelated(ViewPackageLinkStatusActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            return new SimpleRelatedActionLinkExecutor<ViewPackageLinkStatusActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance, (a, c) => uiMacro.DataManagerOpenViewLinkStatusDialog(), "ViewPackageLinkStatusButton");
        }

        /// <summary>
        /// Unlike the other package builders this returns the plain SimpleTargetActionLinkExecutor
        /// rather than the data-manager class.
        /// </summary>
        public override TargetActionLinkExecutor<RunSpecificPackageLinkActionLink> BuildTarget(RunSpecificPackageLinkActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            // PackageLinkId and PackageLinkName are taken from a.Parameters at run time and passed
            // together to the run call.
            return new SimpleTargetActionLinkExecutor<RunSpecificPackageLinkActionLink>(_actionsManager, actionLink, a => uiMacro.DataManagerRunPackageLink(a.Parameters.PackageLinkId, a.Parameters.PackageLinkName));
        }

        #endregion

        #region comments & review

        /// <summary>
        /// The comment, find and workstatus builders only open editors; the PowerPoint and Word
        /// add-comment builders below reuse this same "AddNewCommentButton" identifier and open the
        /// same editor.
        /// </summary>
        public override RelatedActionLinkExecutor<AddCommentActionLink, EmptyActionLink> BuildRelated(AddCommentActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            return new SimpleRelatedActionLinkExecutor<AddCommentActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance,
                (a, c) => uiMacro.OpenAddCommentEditor(), "AddNewCommentButton");
        }

        /// <summary>
        /// Opens the find comments editor, identified as "FindCommentsButton".
        /// </summary>
        public override RelatedActionLinkExecutor<ViewCommentsActionLink, EmptyActionLink> BuildRelated(ViewCommentsActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            return new SimpleRelatedActionLinkExecutor<ViewCommentsActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance, (a, c) => uiMacro.OpenFindCommentsEditor(), "FindCommentsButton");
        }

        /// <summary>
        /// Opens the workstatus editor, identified as "EditWorkstatusButton".
        /// </summary>
        public override RelatedActionLinkExecutor<SetWorkstatusActionLink, EmptyActionLink> BuildRelated(SetWorkstatusActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            return new SimpleRelatedActionLinkExecutor<SetWorkstatusActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance, (a, c) => uiMacro.OpenWorkStatusEditor(), "EditWorkstatusButton");
        }

        #endregion

        #region Books

        /// <summary>
        /// Books builders use a third executor class, SimpleBooksTargetActionLinkExecutor, with the
        /// same EPMAddInAutomation type as the rest of the factory.
        /// </summary>
        public override TargetActionLinkExecutor<OfflineDistributorWizardActionLink> BuildTarget(OfflineDistributorWizardActionLink actionLink)
        {
            EPMAddInAutomation excelClientAutomation = new EPMAddInAutomation();
            return new SimpleBooksTargetActionLinkExecutor<OfflineDistributorWizardActionLink>(_actionsManager, actionLink, a => excelClientAutomation.OpenDistributionWizard());
        }

        /// <summary>
        /// Opens the publication wizard without a preselected template; the builder below opens it
        /// on a given one.
        /// </summary>
        public override TargetActionLinkExecutor<PublishBookWizardActionLink> BuildTarget(PublishBookWizardActionLink actionLink)
        {
            EPMAddInAutomation excelClientAutomation = new EPMAddInAutomation();
            return new SimpleBooksTargetActionLinkExecutor<PublishBookWizardActionLink>(_actionsManager, actionLink, a => excelClientAutomation.OpenBookPublicationWizard());
        }

        public override TargetActionLinkExecutor<PublishSpecificBookActionLink> BuildTarget(PublishSpecificBookActionLink actionLink)
        {
            EPMAddInAutomation excelClientAutomation = new EPMAddInAutomation();
            // FileName and TeamId are read from the captured actionLink when the delegate runs, so
            // the wizard opens on that template for that team.
            return new SimpleBooksTargetActionLinkExecutor<PublishSpecificBookActionLink>(_actionsManager, actionLink, a => excelClientAutomation.OpenBookPublicationWizardOnSpecificTemplate(actionLink.Parameters.FileName, actionLink.Parameters.TeamId));
        }

        #endregion

        #region Excel

        /// <summary>
        /// Launching Excel runs AddIn.RefreshBookWithScan and nothing else, exactly as the
        /// PowerPoint and Word launch builders below do; no automation object is needed because the
        /// call is static.
        /// </summary>
        public override TargetActionLinkExecutor<LaunchExcelActionLink> BuildTarget(LaunchExcelActionLink actionLink)
        {
            return new SimpleTargetActionLinkExecutor<LaunchExcelActionLink>(_actionsManager, actionLink, a => AddIn.RefreshBookWithScan());
        }

        /// <summary>
        /// Opens the server input form folder; the report library builder further down opens the
        /// server report folder the same way.
        /// </summary>
        public override TargetActionLinkExecutor<OpenInputFormLibraryActionLink> BuildTarget(OpenInputFormLibraryActionLink actionLink)
        {
            EPMAddInAutomation excelClientAutomation = new EPMAddInAutomation();
            return new SimpleTargetActionLinkExecutor<OpenInputFormLibraryActionLink>(_actionsManager, actionLink, a => excelClientAutomation.OpenServerInputFormFolder());
        }

        /// <summary>
        /// Spread, trend and weight each bind one automation method with their own button
        /// identifier.
        /// </summary>
        public override RelatedActionLinkExecutor<SpreadingActionLink, EmptyActionLink> BuildRelated(SpreadingActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            return new SimpleRelatedActionLinkExecutor<SpreadingActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance, (a, c) => uiMacro.Spread(), "SpreadButton");
        }

        public override RelatedActionLinkExecutor<TrendingActionLink, EmptyActionLink> BuildRelated(TrendingActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            return new SimpleRelatedActionLinkExecutor<TrendingActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance, (a, c) => uiMacro.Trend(), "TrendButton");
        }

        public override RelatedActionLinkExecutor<WeightingActionLink, EmptyActionLink> BuildRelated(WeightingActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            return new SimpleRelatedActionLinkExecutor<WeightingActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance, (a, c) => uiMacro.Weight(), "WeightButton");
        }

        /// <summary>
        /// For the submit and refresh builders, one local string is both the UI command sent to
        /// AddIn.ExecuteUICommand when the delegate runs and the identifier given to the executor,
        /// so both uses stay the same text and any edit must be made only in this assignment.
        /// </summary>
        public override RelatedActionLinkExecutor<SendAndRefreshActiveWorkBookActionLink, EmptyActionLink> BuildRelated(SendAndRefreshActiveWorkBookActionLink actionLink)
        {
            string commandId = "SubmitAndRefreshWorkbookDataButton";
            // The lambda captures commandId, which is assigned once and never changed, so the
            // command executed at run time is the same text passed as the last constructor
            // argument.
            return new SimpleRelatedActionLinkExecutor<SendAndRefreshActiveWorkBookActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance,
                (a, c) => AddIn.ExecuteUICommand(commandId), commandId);
        }

        /// <summary>
        /// Sheet-level counterpart of the workbook builder above, differing only in the command
        /// string.
        /// </summary>
        public override RelatedActionLinkExecutor<SendAndRefreshActiveWorkSheetActionLink, EmptyActionLink> BuildRelated(SendAndRefreshActiveWorkSheetActionLink actionLink)
        {
            string commandId = "SubmitAndRefreshSheetDataButton";
            return new SimpleRelatedActionLinkExecutor<SendAndRefreshActiveWorkSheetActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance,
                (a, c) => AddIn.ExecuteUICommand(commandId), commandId);
        }

        /// <summary>
        /// Submits workbook data without the refresh step, using the same shared-string pattern.
        /// </summary>
        public override RelatedActionLinkExecutor<SendActiveWorkBookActionLink, EmptyActionLink> BuildRelated(SendActiveWorkBookActionLink actionLink)
        {
            string commandId = "SubmitWorkbookDataButton";
            return new SimpleRelatedActionLinkExecutor<SendActiveWorkBookActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance,
                (a, c) => AddIn.ExecuteUICommand(commandId), commandId);
        }

        /// <summary>
        /// Sheet-level counterpart of the submit-only workbook builder above.
        /// </summary>
        public override RelatedActionLinkExecutor<SendActiveWorkSheetActionLink, EmptyActionLink> BuildRelated(SendActiveWorkSheetActionLink actionLink)
        {
            string commandId = "SubmitSheetDataButton";
            return new SimpleRelatedActionLinkExecutor<SendActiveWorkSheetActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance,
                (a, c) => AddIn.ExecuteUICommand(commandId), commandId);
        }

        /// <summary>
        /// Binds SaveMyInputForms, with an identifier of the same text.
        /// </summary>
        public override RelatedActionLinkExecutor<SaveMyScheduleActionLink, EmptyActionLink> BuildRelated(SaveMyScheduleActionLink actionLink)
        {
            EPMAddInAutomation excelClientAutomation = new EPMAddInAutomation();
            return new SimpleRelatedActionLinkExecutor<SaveMyScheduleActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance,
                (a, c) => excelClientAutomation.SaveMyInputForms(), "SaveMyInputForms");
        }

        /// <summary>
        /// Drill down calls Expand, identified as "ExpandDefaultButton".
        /// </summary>
        public override RelatedActionLinkExecutor<DrillDownActionLink, EmptyActionLink> BuildRelated(DrillDownActionLink actionLink)
        {
            EPMAddInAutomation excelClientAutomation = new EPMAddInAutomation();
            return new SimpleRelatedActionLinkExecutor<DrillDownActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance, (a, c) => excelClientAutomation.Expand(), "ExpandDefaultButton");
        }

        /// <summary>
        /// Uses the related-executor constructor with no identifier string, and derives a dialog
        /// title from the link's presentation before building.
        /// </summary>
        public override RelatedActionLinkExecutor<DrillThroughActionLink, EmptyActionLink> BuildRelated(DrillThroughActionLink actionLink)
        {
            EPMAddInAutomation excelManagerAutomation = new EPMAddInAutomation();
            // Presentation is read at build time, so a null actionLink throws
            // NullReferenceException here rather than when the executor runs.
            Presentation presentation = actionLink.Presentation;
            // Takes the first entry of the Name array when the presentation exists and Name has at
            // least one element, otherwise the empty string; for example Name = {"Margins",
            // "Marges"} gives "Margins", while a null presentation, a null Name or an empty array
            // all give "".
            string dialogTitle = (presentation != null && presentation.Name != null && presentation.Name.Length > 0) ? presentation.Name[0] : String.Empty;
            // The title string is fixed when the executor is built, so later changes to the link's
            // presentation do not alter what the drill-through dialog receives.
            return new SimpleRelatedActionLinkExecutor<DrillThroughActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance,
                (a, c) => AddIn.ShowDrillThroughLinks(dialogTitle));
        }

        /// <summary>
        /// Same title rule and build-time capture as the drill-through builder above, but the
        /// delegate shows the URL links instead.
        /// </summary>
        public override RelatedActionLinkExecutor<DrillThroughToURLActionLink, EmptyActionLink> BuildRelated(DrillThroughToURLActionLink actionLink)
        {
            EPMAddInAutomation excelManagerAutomation = new EPMAddInAutomation();
            Presentation presentation = actionLink.Presentation;
            string dialogTitle = (presentation != null && presentation.Name != null && presentation.Name.Length > 0) ? presentation.Name[0] : String.Empty;
            return new SimpleRelatedActionLinkExecutor<DrillThroughToURLActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance,
                (a, c) => AddIn.ShowDrillThroughToURLLinks(dialogTitle));
        }

        /// <summary>
        /// Going offline is bound like the other one-call related builders, with
        /// "WorkOfflineButton" as its identifier.
        /// </summary>
        public override RelatedActionLinkExecutor<OfflineModeActionLink, EmptyActionLink> BuildRelated(OfflineModeActionLink actionLink)
        {
            EPMAddInAutomation excelClientAutomation = new EPMAddInAutomation();
            return new SimpleRelatedActionLinkExecutor<OfflineModeActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance,
                (a, c) => excelClientAutomation.GoOffline(), "WorkOfflineButton");
        }

        /// <summary>
        /// The three refresh builders follow the shared commandId pattern, one each for the active
        /// report, worksheet and workbook.
        /// </summary>
        public override RelatedActionLinkExecutor<RefreshActiveReportActionLink, EmptyActionLink> BuildRelated(RefreshActiveReportActionLink actionLink)
        {
            string commandId = "ResfreshActiveReport";
            return new SimpleRelatedActionLinkExecutor<RefreshActiveReportActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance, (a, c) => AddIn.ExecuteUICommand(commandId), commandId);
        }

        public override RelatedActionLinkExecutor<RefreshActiveWorkSheetActionLink, EmptyActionLink> BuildRelated(RefreshActiveWorkSheetActionLink actionLink)
        {
            string commandId = "ResfreshWorksheet";
            return new SimpleRelatedActionLinkExecutor<RefreshActiveWorkSheetActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance, (a, c) => AddIn.ExecuteUICommand(commandId), commandId);
        }

        public override RelatedActionLinkExecutor<RefreshActiveWorkBookActionLink, EmptyActionLink> BuildRelated(RefreshActiveWorkBookActionLink actionLink)
        {
            string commandId = "ResfreshWorkbook";
            return new SimpleRelatedActionLinkExecutor<RefreshActiveWorkBookActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance, (a, c) => AddIn.ExecuteUICommand(commandId), commandId);
        }

        /// <summary>
        /// File-opening targets supply no delegate: the generic executor is typed by the link,
        /// action, parameters, context, context item and presentation, and receives only the
        /// actions manager and link as values.
        /// </summary>
        public override TargetActionLinkExecutor<OpenSpecificInputFormActionLink> BuildTarget(OpenSpecificInputFormActionLink actionLink)
        {
            new EPMAddInAutomation();
            return new OfficeFileTargetActionLinkExecutor<OpenSpecificInputFormActionLink, OpenSpecificInputFormAction, OpenSpecificInputFormActionParameters,ActionContext<ActionContextItem>, ActionContextItem, Presentation>(_actionsManager, actionLink);
        }

        /// <summary>
        /// Opens the server report folder through automation, the report counterpart of the input
        /// form library builder.
        /// </summary>
        public override TargetActionLinkExecutor<OpenReportLibraryActionLink> BuildTarget(OpenReportLibraryActionLink actionLink)
        {
            EPMAddInAutomation excelClientAutomation = new EPMAddInAutomation();
            return new SimpleTargetActionLinkExecutor<OpenReportLibraryActionLink>(_actionsManager, actionLink, a => excelClientAutomation.OpenServerReportFolder());
        }

        /// <summary>
        /// Binds SaveMyReports, with an identifier of the same text.
        /// </summary>
        public override RelatedActionLinkExecutor<SaveMyReportActionLink, EmptyActionLink> BuildRelated(SaveMyReportActionLink actionLink)
        {
            EPMAddInAutomation excelClientAutomation = new EPMAddInAutomation();
            return new SimpleRelatedActionLinkExecutor<SaveMyReportActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance,
                (a, c) => excelClientAutomation.SaveMyReports(), "SaveMyReports");
        }

        /// <summary>
        /// Same generic file executor as the input form builder, typed with the report action and
        /// its parameters.
        /// </summary>
        public override TargetActionLinkExecutor<OpenSpecificReportActionLink> BuildTarget(OpenSpecificReportActionLink actionLink)
        {
            new EPMAddInAutomation();
            return new OfficeFileTargetActionLinkExecutor<OpenSpecificReportActionLink, OpenSpecificReportAction, OpenSpecificReportActionParameters, ActionContext<ActionContextItem>,
                ActionContextItem, Presentation>(_actionsManager, actionLink);
        }

        /// <summary>
        /// Templates use the same generic executor with the template action and parameter types.
        /// </summary>
        public override TargetActionLinkExecutor<OpenTemplateActionLink> BuildTarget(OpenTemplateActionLink actionLink)
        {
            new EPMAddInAutomation();
            return new OfficeFileTargetActionLinkExecutor<OpenTemplateActionLink, OpenTemplateAction, OpenTemplateActionParameters, ActionContext<ActionContextItem>, ActionContextItem, Presentation>(_actionsManager, actionLink);
        }

        #endregion

        #region PPT

        /// <summary>
        /// PowerPoint launch also calls only AddIn.RefreshBookWithScan.
        /// </summary>
        public override TargetActionLinkExecutor<LaunchPowerPointActionLink> BuildTarget(LaunchPowerPointActionLink actionLink)
        {
            return new SimpleTargetActionLinkExecutor<LaunchPowerPointActionLink>(_actionsManager, actionLink, a => AddIn.RefreshBookWithScan());
        }

        /// <summary>
        /// Opens a specific presentation through the same generic file executor as the Excel file
        /// builders.
        /// </summary>
        public override TargetActionLinkExecutor<OpenSpecificPowerPointPresentationActionLink> BuildTarget(OpenSpecificPowerPointPresentationActionLink actionLink)
        {
            new EPMAddInAutomation();
            return new OfficeFileTargetActionLinkExecutor<OpenSpecificPowerPointPresentationActionLink, OpenSpecificPowerPointPresentationAction, OpenSpecificPowerPointPresentationActionParameters, ActionContext<ActionContextItem>, ActionContextItem, Presentation>(_actionsManager, actionLink);
        }

        /// <summary>
        /// Opens the same comment editor as the Excel builder, under the same "AddNewCommentButton"
        /// identifier.
        /// </summary>
        public override RelatedActionLinkExecutor<PptAddCommentsActionLink, EmptyActionLink> BuildRelated(PptAddCommentsActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            return new SimpleRelatedActionLinkExecutor<PptAddCommentsActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance,
                (a, c) => uiMacro.OpenAddCommentEditor(), "AddNewCommentButton");
        }

        /// <summary>
        /// Sends "RefreshDefaultButton" as a UI command, the same string the Word refresh builder
        /// uses.
        /// </summary>
        public override RelatedActionLinkExecutor<PptRefreshActionLink, EmptyActionLink> BuildRelated(PptRefreshActionLink actionLink)
        {
            string commandId = "RefreshDefaultButton";
            return new SimpleRelatedActionLinkExecutor<PptRefreshActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance,
                (a, c) => AddIn.ExecuteUICommand(commandId), commandId);
        }

        /// <summary>
        /// Insert report is built both as a target and as a related executor; both open the report
        /// editor, and only the related one carries the "NewReportButton" identifier.
        /// </summary>
        public override TargetActionLinkExecutor<PptInsertReportActionLink> BuildTarget(PptInsertReportActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            return new SimpleTargetActionLinkExecutor<PptInsertReportActionLink>(_actionsManager, actionLink, a => uiMacro.OpenReportEditor());
        }

        public override RelatedActionLinkExecutor<PptInsertReportActionLink, EmptyActionLink> BuildRelated(PptInsertReportActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            return new SimpleRelatedActionLinkExecutor<PptInsertReportActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance,
                (a, c) => uiMacro.OpenReportEditor(), "NewReportButton");
        }

        /// <summary>
        /// Opens the insert data dialog, identified as "InsertData", as the Word builder below also
        /// does.
        /// </summary>
        public override RelatedActionLinkExecutor<PptInsertValueActionLink, EmptyActionLink> BuildRelated(PptInsertValueActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            return new SimpleRelatedActionLinkExecutor<PptInsertValueActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance,
                (a, c) => uiMacro.OpenInsertDataDialog(), "InsertData");
        }

        #endregion

        #region Word

        /// <summary>
        /// Word launch, like Excel and PowerPoint, only runs AddIn.RefreshBookWithScan.
        /// </summary>
        public override TargetActionLinkExecutor<LaunchWordActionLink> BuildTarget(LaunchWordActionLink actionLink)
        {
            return new SimpleTargetActionLinkExecutor<LaunchWordActionLink>(_actionsManager, actionLink, a => AddIn.RefreshBookWithScan());
        }

        /// <summary>
        /// Opens a specific Word document through the same generic file executor used for the Excel
        /// and PowerPoint files.
        /// </summary>
        public override TargetActionLinkExecutor<OpenSpecificWordDocumentActionLink> BuildTarget(OpenSpecificWordDocumentActionLink actionLink)
        {
            new EPMAddInAutomation();
            return new OfficeFileTargetActionLinkExecutor<OpenSpecificWordDocumentActionLink, OpenSpecificWordDocumentAction, OpenSpecificWordDocumentActionParameters, ActionContext<ActionContextItem>, ActionContextItem, Presentation>(_actionsManager, actionLink);
        }

        /// <summary>
        /// Same editor and identifier as the Excel and PowerPoint add-comment builders.
        /// </summary>
        public override RelatedActionLinkExecutor<WordAddCommentsActionLink, EmptyActionLink> BuildRelated(WordAddCommentsActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            return new SimpleRelatedActionLinkExecutor<WordAddCommentsActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance,
                (a, c) => uiMacro.OpenAddCommentEditor(), "AddNewCommentButton");
        }

        /// <summary>
        /// Same "RefreshDefaultButton" command and identifier as the PowerPoint refresh builder.
        /// </summary>
        public override RelatedActionLinkExecutor<WordRefreshActionLink, EmptyActionLink> BuildRelated(WordRefreshActionLink actionLink)
        {
            string commandId = "RefreshDefaultButton";
            return new SimpleRelatedActionLinkExecutor<WordRefreshActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance,
                (a, c) => AddIn.ExecuteUICommand(commandId), commandId);
        }

        /// <summary>
        /// Target and related insert-report builders for Word match the PowerPoint pair, both
        /// opening the report editor.
        /// </summary>
        public override TargetActionLinkExecutor<WordInsertReportActionLink> BuildTarget(WordInsertReportActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            return new SimpleTargetActionLinkExecutor<WordInsertReportActionLink>(_actionsManager, actionLink, a => uiMacro.OpenReportEditor());
        }

        public override RelatedActionLinkExecutor<WordInsertReportActionLink, EmptyActionLink> BuildRelated(WordInsertReportActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            return new SimpleRelatedActionLinkExecutor<WordInsertReportActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance,
                (a, c) => uiMacro.OpenReportEditor(), "NewReportButton");
        }

        /// <summary>
        /// Same insert data dialog and "InsertData" identifier as the PowerPoint builder.
        /// </summary>
        public override RelatedActionLinkExecutor<WordInsertValueActionLink, EmptyActionLink> BuildRelated(WordInsertValueActionLink actionLink)
        {
            EPMAddInAutomation uiMacro = new EPMAddInAutomation();
            return new SimpleRelatedActionLinkExecutor<WordInsertValueActionLink, EmptyActionLink>(actionLink, EmptyActionLink.Instance,
                (a, c) => uiMacro.OpenInsertDataDialog(), "InsertData");
        }

        #endregion Word

        #region PAK

        /// <summary>
        /// The executor class depends on the server connection: when IsFireFly() returns true a PAK
        /// executor is built, otherwise the standard one; the descriptor is read on every call and
        /// not cached by this factory.
        /// </summary>
        public override TargetActionLinkExecutor<ReferralActionLink> BuildTarget(ReferralActionLink actionLink)
        {
            if (_actionsManager.ServerConnectionDescriptor.IsFireFly())
                return new PAKReferralActionLinkExecutor(_actionsManager, actionLink);
            else
                return new ReferralActionLinkExecutor(_actionsManager, actionLink);
        }

        /// <summary>
        /// Quick launch uses the same IsFireFly() switch between a PAK and a standard executor,
        /// evaluated per call.
        /// </summary>
        public override TargetActionLinkExecutor<QuickLaunchActionLink> BuildTarget(QuickLaunchActionLink actionLink)
        {
            if (_actionsManager.ServerConnectionDescriptor.IsFireFly())
                return new PAKQuickLaunchActionLinkExecutor(_actionsManager, actionLink);
            else
                return new QuickLaunchActionLinkExecutor(_actionsManager, actionLink);
        }

        /// <summary>
        /// PAK reports use a PAK variant of the generic file executor, with
        /// OpenServerFileActionParameters as the parameter type; unlike the referral and quick
        /// launch builders, no server check is made here.
        /// </summary>
        public override TargetActionLinkExecutor<OpenSpecificPAKReportActionLink> BuildTarget(OpenSpecificPAKReportActionLink actionLink)
        {
            new EPMAddInAutomation();
            return new PAKOfficeFileTargetActionLinkExecutor<OpenSpecificPAKReportActionLink, OpenSpecificPAKReportAction, OpenServerFileActionParameters,ActionContext<ActionContextItem>, ActionContextItem, Presentation>(_actionsManager, actionLink);
        }
        #endregion
        #region input form
        /// <summary>
        /// Shares OpenServerFileActionParameters and the PAK file executor with the PAK report
        /// builder, differing only in its link and action types.
        /// </summary>
        public override TargetActionLinkExecutor<OpenSpecificPAKInputFormActionLink> BuildTarget(OpenSpecificPAKInputFormActionLink actionLink)
        {
            new EPMAddInAutomation();
            return new PAKOfficeFileTargetActionLinkExecutor<OpenSpecificPAKInputFormActionLink, OpenSpecificPAKInputFormAction, OpenServerFileActionParameters, ActionContext<ActionContextItem>,
                ActionContextItem, Presentation>(_actionsManager, actionLink);
        }
        #endregion
    }
}
