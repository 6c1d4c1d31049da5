// Stand-in for FPMXLClient.Connection.ConnectionManager, part of a library of the product that the repository does not hold.
// This part opens the default connection of a logon that chooses a query and its variables (the logon's callback): the
// callback gets the new connection and its descriptor and answers the descriptor of the query it opened, under which the
// connection is then kept; that descriptor becomes the default connection of the active document. A failed choice
// closes the connection and fails the logon.
using System;
using System.Linq;
using FPMXLClient.Common;

namespace FPMXLClient.Connection
{
    public partial class ConnectionManager
    {
        private static void OpenDefaultConnection(ConnectionDescriptor descriptor, Credentials credentials, bool makeActive, object autoUpdateController, Delegate selectQuery)
        {
            OpenConnection(descriptor, credentials, makeActive, autoUpdateController);
            if (selectQuery == null)
                return;
            var connection = TryGet(descriptor);
            ConnectionDescriptor chosen;
            try
            {
                chosen = selectQuery.DynamicInvoke(connection, descriptor) as ConnectionDescriptor;
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                CloseConnection(descriptor);
                throw ex.InnerException;
            }
            if (chosen == null)
                return;
            lock (_connections)
            {
                var key = _connections.First(p => p.Value == connection).Key;
                _connections.Remove(key);
                _connections[(ConnectionDescriptor)chosen.Clone()] = connection;
            }
            if (makeActive)
                _activeDescriptor = OpenDescriptors().First(d => d.Equals(chosen));
            global::FPMXLClient.Office.OfficeApplicationManager.OfficeApplication?.TryGetActiveContainer()?.SetDefaultConnectionDescriptor(chosen, true);
        }
    }
}
