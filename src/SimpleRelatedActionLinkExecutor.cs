/*
 * Runs a related action link by handing the source and target links to a delegate supplied at
 * construction, so callers can define the execution inline instead of subclassing the base
 * executor.
 */
using System;
using FPMXLClient.Actions.Data.Model;

namespace FPMXLClient
{
    public sealed class SimpleRelatedActionLinkExecutor<TActionLink, TTargetActionLink> : BaseRelatedActionLinkExecutor<TActionLink, TTargetActionLink> where TActionLink : IActionLink where TTargetActionLink : IActionLink
    {
        private Action<TActionLink, TTargetActionLink> _executor;

        /// <summary>
        /// Forwards to the full constructor with a null command id.
        /// </summary>
        public SimpleRelatedActionLinkExecutor(TActionLink actionLink, TTargetActionLink targetActionLink, Action<TActionLink, TTargetActionLink> executor) : this(actionLink, targetActionLink, executor, null)
        {
        }

        public SimpleRelatedActionLinkExecutor(TActionLink actionLink, TTargetActionLink targetActionLink, Action<TActionLink, TTargetActionLink> executor, string commandId) :
            base(actionLink, targetActionLink, commandId)
        {
            // A null delegate is rejected at construction, so DoExecute can invoke it without
            // checking.
            if (executor == null)
            {
                throw new ArgumentNullException("executor");
            }
            this._executor = executor;
        }

        protected override void DoExecute()
        {
            this._executor(base.ActionLink, base.TargetActionLink);
        }
    }
}
