// Stand-in for FPMXLClient.Office.UserConnectionManager, part of a library of the product that the repository does not hold.
// This part answers the user connections of the open connections: a connection opened by a connection string (from a
// macro or another application) that the user's list does not hold gets a user connection of its kind, not persisted,
// kept for as long as the add-in runs so that it is the same one each time it is asked for.
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Common;
using FPMXLClient.Connection;

namespace FPMXLClient.Office
{
    public partial class UserConnectionManager
    {
        private readonly Dictionary<ConnectionDescriptor, IUserConnection> _unpersisted = new Dictionary<ConnectionDescriptor, IUserConnection>();

        // The user connections of the open connections, persisted or not.
        public List<IUserConnection> ConnectedUserConnections =>
            ConnectionManager.GetAllInitializedConnections().Keys.Select(UserConnectionOfOpenConnection).ToList();

        private IUserConnection UserConnectionOfOpenConnection(ConnectionDescriptor descriptor)
        {
            var persisted = FindPersisted(descriptor);
            if (persisted != null)
                return persisted;
            lock (_sync)
            {
                IUserConnection userConnection;
                if (!_unpersisted.TryGetValue(descriptor, out userConnection))
                    _unpersisted[(ConnectionDescriptor)descriptor.Clone()] = userConnection = CreateUserConnection(descriptor);
                return userConnection;
            }
        }

        // Adds to the list the user connections of the open connections that it lacks and that the filter accepts.
        public void InsertUserConnectionsForOtherApplications(object userConnections, System.Delegate displayUnpersistedConnectionsForOtherApplications)
        {
            var list = userConnections as List<IUserConnection>;
            if (list == null)
                return;
            foreach (var userConnection in ConnectedUserConnections)
            {
                if (list.Any(uc => uc.Id == userConnection.Id || Equals(uc.ConnectionDescriptor as ConnectionDescriptor, userConnection.ConnectionDescriptor as ConnectionDescriptor)))
                    continue;
                if (displayUnpersistedConnectionsForOtherApplications == null || (bool)displayUnpersistedConnectionsForOtherApplications.DynamicInvoke(userConnection))
                    list.Add(userConnection);
            }
        }
    }
}
