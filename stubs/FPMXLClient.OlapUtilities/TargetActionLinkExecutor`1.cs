// Stand-in for FPMXLClient.OlapUtilities.TargetActionLinkExecutor, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities
{
    public partial class TargetActionLinkExecutor<T> : global::FPMXLClient.Connection.ActionLinkExecutor
    {
        public TargetActionLinkExecutor(T actionLink) { ActionLink = actionLink; }
        public T ActionLink { get; protected set; }
        public TargetActionLinkExecutor() { }
        public override void OverrideContext() { }
        protected override void DoExecute() { }
        public override void DoSetActiveConnectionAndApplication() { }
    }
}
