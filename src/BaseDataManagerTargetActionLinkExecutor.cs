/*
 * Executor variant that does not make its descriptor the active one. Instead it registers the
 * descriptor as the Data Manager descriptor and sets the link's cube name as the active
 * application on that descriptor's connection.
 */
using FPMXLClient.Actions.Data.Model;
using FPMXLClient.Connection;

namespace FPMXLClient
{
    public class BaseDataManagerTargetActionLinkExecutor<TActionLink> : BaseTargetActionLinkExecutor<TActionLink>
        where TActionLink : IActionLink
    {
        public BaseDataManagerTargetActionLinkExecutor(ActionsManager actionsManager, TActionLink actionLink)
            : base(actionsManager, actionLink)
        { }

        protected override void SetActiveConnectionAndApplication()
        {
            ConnectionManager.DataManagerConnectionDescriptor = ConnectionDescriptor;
            IConnection connection = ConnectionManager.GetConnection(ConnectionDescriptor);
            connection.SetActiveApplicationName(ApplicationName);
        }
    }
}
