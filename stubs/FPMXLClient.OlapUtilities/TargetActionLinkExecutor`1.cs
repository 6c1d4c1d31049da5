// Stand-in for FPMXLClient.OlapUtilities.TargetActionLinkExecutor, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities
{
    public partial class TargetActionLinkExecutor<T>
    {
        public TargetActionLinkExecutor(T actionLink) { ActionLink = actionLink; }
        public T ActionLink { get; protected set; }
        public TargetActionLinkExecutor() { }
        public virtual void OverrideContext() { }
        protected virtual void DoExecute() { }
        public virtual void DoSetActiveConnectionAndApplication() { }
    }
}
