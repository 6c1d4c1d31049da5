// Stand-in for FPMXLClient.Executors.Actions.ActionLinkExecutorFactory, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Executors.Actions
{
    public partial class ActionLinkExecutorFactory
    {
        public ActionLinkExecutorFactory() {  }
        public virtual global::FPMXLClient.OlapUtilities.TargetActionLinkExecutor<DataDownloadActionLink> BuildTarget(DataDownloadActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<DataDownloadActionLink, EmptyActionLink> BuildRelated(DataDownloadActionLink actionLink) => default;
        public virtual global::FPMXLClient.OlapUtilities.TargetActionLinkExecutor<DataUploadActionLink> BuildTarget(DataUploadActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<DataUploadActionLink, EmptyActionLink> BuildRelated(DataUploadActionLink actionLink) => default;
        public virtual global::FPMXLClient.OlapUtilities.TargetActionLinkExecutor<DataPreviewActionLink> BuildTarget(DataPreviewActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<DataPreviewActionLink, EmptyActionLink> BuildRelated(DataPreviewActionLink actionLink) => default;
        public virtual global::FPMXLClient.OlapUtilities.TargetActionLinkExecutor<ViewScheduleStatusActionLink> BuildTarget(ViewScheduleStatusActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<ViewScheduleStatusActionLink, EmptyActionLink> BuildRelated(ViewScheduleStatusActionLink actionLink) => default;
        public virtual global::FPMXLClient.OlapUtilities.TargetActionLinkExecutor<ViewPackageStatusActionLink> BuildTarget(ViewPackageStatusActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<ViewPackageStatusActionLink, EmptyActionLink> BuildRelated(ViewPackageStatusActionLink actionLink) => default;
        public virtual global::FPMXLClient.OlapUtilities.TargetActionLinkExecutor<RunUserPackageActionLink> BuildTarget(RunUserPackageActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<RunUserPackageActionLink, EmptyActionLink> BuildRelated(RunUserPackageActionLink actionLink) => default;
        public virtual global::FPMXLClient.OlapUtilities.TargetActionLinkExecutor<RunSpecificPackageActionLink> BuildTarget(RunSpecificPackageActionLink actionLink) => default;
        public virtual global::FPMXLClient.OlapUtilities.TargetActionLinkExecutor<DataManagerActionLink> BuildTarget(DataManagerActionLink actionLink) => default;
        public virtual global::FPMXLClient.OlapUtilities.TargetActionLinkExecutor<RunPackageLinkActionLink> BuildTarget(RunPackageLinkActionLink actionLink) => default;
        public virtual global::FPMXLClient.OlapUtilities.TargetActionLinkExecutor<ViewPackageLinkStatusActionLink> BuildTarget(ViewPackageLinkStatusActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<ViewPackageLinkStatusActionLink, EmptyActionLink> BuildRelated(ViewPackageLinkStatusActionLink actionLink) => default;
        public virtual global::FPMXLClient.OlapUtilities.TargetActionLinkExecutor<RunSpecificPackageLinkActionLink> BuildTarget(RunSpecificPackageLinkActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<AddCommentActionLink, EmptyActionLink> BuildRelated(AddCommentActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<ViewCommentsActionLink, EmptyActionLink> BuildRelated(ViewCommentsActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<SetWorkstatusActionLink, EmptyActionLink> BuildRelated(SetWorkstatusActionLink actionLink) => default;
        public virtual global::FPMXLClient.OlapUtilities.TargetActionLinkExecutor<OfflineDistributorWizardActionLink> BuildTarget(OfflineDistributorWizardActionLink actionLink) => default;
        public virtual global::FPMXLClient.OlapUtilities.TargetActionLinkExecutor<PublishBookWizardActionLink> BuildTarget(PublishBookWizardActionLink actionLink) => default;
        public virtual global::FPMXLClient.OlapUtilities.TargetActionLinkExecutor<PublishSpecificBookActionLink> BuildTarget(PublishSpecificBookActionLink actionLink) => default;
        public virtual global::FPMXLClient.OlapUtilities.TargetActionLinkExecutor<LaunchExcelActionLink> BuildTarget(LaunchExcelActionLink actionLink) => default;
        public virtual global::FPMXLClient.OlapUtilities.TargetActionLinkExecutor<OpenInputFormLibraryActionLink> BuildTarget(OpenInputFormLibraryActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<SpreadingActionLink, EmptyActionLink> BuildRelated(SpreadingActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<TrendingActionLink, EmptyActionLink> BuildRelated(TrendingActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<WeightingActionLink, EmptyActionLink> BuildRelated(WeightingActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<SendAndRefreshActiveWorkBookActionLink, EmptyActionLink> BuildRelated(SendAndRefreshActiveWorkBookActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<SendAndRefreshActiveWorkSheetActionLink, EmptyActionLink> BuildRelated(SendAndRefreshActiveWorkSheetActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<SendActiveWorkBookActionLink, EmptyActionLink> BuildRelated(SendActiveWorkBookActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<SendActiveWorkSheetActionLink, EmptyActionLink> BuildRelated(SendActiveWorkSheetActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<SaveMyScheduleActionLink, EmptyActionLink> BuildRelated(SaveMyScheduleActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<DrillDownActionLink, EmptyActionLink> BuildRelated(DrillDownActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<DrillThroughActionLink, EmptyActionLink> BuildRelated(DrillThroughActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<DrillThroughToURLActionLink, EmptyActionLink> BuildRelated(DrillThroughToURLActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<OfflineModeActionLink, EmptyActionLink> BuildRelated(OfflineModeActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<RefreshActiveReportActionLink, EmptyActionLink> BuildRelated(RefreshActiveReportActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<RefreshActiveWorkSheetActionLink, EmptyActionLink> BuildRelated(RefreshActiveWorkSheetActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<RefreshActiveWorkBookActionLink, EmptyActionLink> BuildRelated(RefreshActiveWorkBookActionLink actionLink) => default;
        public virtual global::FPMXLClient.OlapUtilities.TargetActionLinkExecutor<OpenSpecificInputFormActionLink> BuildTarget(OpenSpecificInputFormActionLink actionLink) => default;
        public virtual global::FPMXLClient.OlapUtilities.TargetActionLinkExecutor<OpenReportLibraryActionLink> BuildTarget(OpenReportLibraryActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<SaveMyReportActionLink, EmptyActionLink> BuildRelated(SaveMyReportActionLink actionLink) => default;
        public virtual global::FPMXLClient.OlapUtilities.TargetActionLinkExecutor<OpenSpecificReportActionLink> BuildTarget(OpenSpecificReportActionLink actionLink) => default;
        public virtual global::FPMXLClient.OlapUtilities.TargetActionLinkExecutor<OpenTemplateActionLink> BuildTarget(OpenTemplateActionLink actionLink) => default;
        public virtual global::FPMXLClient.OlapUtilities.TargetActionLinkExecutor<LaunchPowerPointActionLink> BuildTarget(LaunchPowerPointActionLink actionLink) => default;
        public virtual global::FPMXLClient.OlapUtilities.TargetActionLinkExecutor<OpenSpecificPowerPointPresentationActionLink> BuildTarget(OpenSpecificPowerPointPresentationActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<PptAddCommentsActionLink, EmptyActionLink> BuildRelated(PptAddCommentsActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<PptRefreshActionLink, EmptyActionLink> BuildRelated(PptRefreshActionLink actionLink) => default;
        public virtual global::FPMXLClient.OlapUtilities.TargetActionLinkExecutor<PptInsertReportActionLink> BuildTarget(PptInsertReportActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<PptInsertReportActionLink, EmptyActionLink> BuildRelated(PptInsertReportActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<PptInsertValueActionLink, EmptyActionLink> BuildRelated(PptInsertValueActionLink actionLink) => default;
        public virtual global::FPMXLClient.OlapUtilities.TargetActionLinkExecutor<LaunchWordActionLink> BuildTarget(LaunchWordActionLink actionLink) => default;
        public virtual global::FPMXLClient.OlapUtilities.TargetActionLinkExecutor<OpenSpecificWordDocumentActionLink> BuildTarget(OpenSpecificWordDocumentActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<WordAddCommentsActionLink, EmptyActionLink> BuildRelated(WordAddCommentsActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<WordRefreshActionLink, EmptyActionLink> BuildRelated(WordRefreshActionLink actionLink) => default;
        public virtual global::FPMXLClient.OlapUtilities.TargetActionLinkExecutor<WordInsertReportActionLink> BuildTarget(WordInsertReportActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<WordInsertReportActionLink, EmptyActionLink> BuildRelated(WordInsertReportActionLink actionLink) => default;
        public virtual global::FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor<WordInsertValueActionLink, EmptyActionLink> BuildRelated(WordInsertValueActionLink actionLink) => default;
        public virtual global::FPMXLClient.OlapUtilities.TargetActionLinkExecutor<global::FPMXLClient.Actions.Data.ReferralActionLink> BuildTarget(global::FPMXLClient.Actions.Data.ReferralActionLink actionLink) => default;
        public virtual global::FPMXLClient.OlapUtilities.TargetActionLinkExecutor<global::FPMXLClient.Actions.Data.QuickLaunchActionLink> BuildTarget(global::FPMXLClient.Actions.Data.QuickLaunchActionLink actionLink) => default;
        public virtual global::FPMXLClient.OlapUtilities.TargetActionLinkExecutor<OpenSpecificPAKReportActionLink> BuildTarget(OpenSpecificPAKReportActionLink actionLink) => default;
        public virtual global::FPMXLClient.OlapUtilities.TargetActionLinkExecutor<OpenSpecificPAKInputFormActionLink> BuildTarget(OpenSpecificPAKInputFormActionLink actionLink) => default;
    }
}
