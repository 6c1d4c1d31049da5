/*
 * Runs a target action link through a delegate the caller supplies, so no separate executor
 * subclass is needed. The constructor rejects a null delegate.
 */
using System;
using FPMXLClient.Actions.Data.Model;

namespace FPMXLClient
{
    public class SimpleTargetActionLinkExecutor<TActionLink> : BaseTargetActionLinkExecutor<TActionLink>
        where TActionLink : IActionLink
    {
        private readonly System.Action<TActionLink> _executor;

        public SimpleTargetActionLinkExecutor(ActionsManager actionsManager, TActionLink actionLink,
                                              System.Action<TActionLink> executor)
            : base(actionsManager, actionLink)
        {
            if(executor == null)
            {
                throw new ArgumentNullException("executor");
            }

            _executor = executor;
        }

        protected override void DoExecute()
        {
            // The base step runs first, and only then is the link handed to the delegate.
            base.DoExecute();
            _executor(ActionLink);
        }
    }
}
