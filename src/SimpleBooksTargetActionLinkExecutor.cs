/*
 * Runs action links against a Books connection. The base executor records the link's descriptor as
 * the Books descriptor and sets the active application on that connection. The simple subclass
 * then runs a caller-supplied delegate on the link.
 */
using System;
using FPMXLClient.Actions.Data.Model;
using FPMXLClient.Connection;

namespace FPMXLClient
{
    public class BaseBooksTargetActionLinkExecutor<TActionLink> : BaseTargetActionLinkExecutor<TActionLink> where TActionLink : IActionLink
    {
        public BaseBooksTargetActionLinkExecutor(ActionsManager actionsManager, TActionLink actionLink) : base(actionsManager, actionLink)
        {
        }

        protected override void SetActiveConnectionAndApplication()
        {
            // The descriptor is stored globally before the connection is fetched for it.
            ConnectionManager.BooksConnectionDescriptor = ConnectionDescriptor;
            IConnection conn = ConnectionManager.GetConnection(ConnectionDescriptor);
            conn.SetActiveApplicationName(ApplicationName);
        }
    }

    public class SimpleBooksTargetActionLinkExecutor<TActionLink> : BaseBooksTargetActionLinkExecutor<TActionLink> where TActionLink : IActionLink
    {
        private readonly System.Action<TActionLink> _executor;

        public SimpleBooksTargetActionLinkExecutor(ActionsManager actionsManager, TActionLink actionLink, System.Action<TActionLink> executor) : base(actionsManager, actionLink)
        {
            // A null delegate is rejected here, so DoExecute can invoke it without a check.
            if (executor == null)
            {
                throw new ArgumentNullException("executor");
            }
            _executor = executor;
        }

        protected override void DoExecute()
        {
            // Base execution runs first, then the delegate receives the same ActionLink.
            base.DoExecute();
            _executor.Invoke(ActionLink);
        }
    }
}
