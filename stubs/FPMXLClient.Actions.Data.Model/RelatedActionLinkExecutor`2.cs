// Stand-in for FPMXLClient.Actions.Data.Model.RelatedActionLinkExecutor of the product's action library (not in
// the repository): runs an action link that is related to a target action link.
namespace FPMXLClient.Actions.Data.Model
{
    public partial class RelatedActionLinkExecutor<T1, T2> : global::FPMXLClient.Connection.ActionLinkExecutor
    {
        public RelatedActionLinkExecutor()
        {
        }

        public RelatedActionLinkExecutor(T1 actionLink, T2 targetActionLink)
        {
            ActionLink = actionLink;
            TargetActionLink = targetActionLink;
        }

        public T1 ActionLink { get; protected set; }

        public T2 TargetActionLink { get; protected set; }

        protected override void DoExecute()
        {
        }
    }
}
