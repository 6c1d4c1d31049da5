/*
 * Runs the base Data Manager execution and then a caller-supplied delegate on the action link,
 * with outgoing calls tagged by the "DataManager" module override for that whole span.
 */
using System;
using FPMXLClient.Actions.Data.Model;
using FPMXLClient.BPCProxy.Common.Wcf;

namespace FPMXLClient
{
    public class SimpleDataManagerTargetActionLinkExecutor<TActionLink> : BaseDataManagerTargetActionLinkExecutor<TActionLink>
        where TActionLink : IActionLink
    {
        private System.Action<TActionLink> _executor;

        public SimpleDataManagerTargetActionLinkExecutor(ActionsManager actionsManager, TActionLink actionLink, System.Action<TActionLink> executor)
            : base(actionsManager, actionLink)
        {
            if (executor == null)
            {
                throw new ArgumentNullException("executor");
            }
            _executor = executor;
        }

        protected override void DoExecute()
        {
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";
                // base.DoExecute returns normally when logon fails, so the delegate still runs in
                // that case; an exception, such as one from the capability check, skips it.
                base.DoExecute();
                _executor(this.ActionLink);
            }
            finally
            {
                // Cleared in finally, so the override ends with this call even when the base or
                // the delegate throws.
                SAPModuleNameInspectorBehavior.ModuleOverride = string.Empty;
            }
        }
    }
}
