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
    }
}
