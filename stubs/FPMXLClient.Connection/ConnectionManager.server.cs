// Stand-in for FPMXLClient.Connection.ConnectionManager, part of a library of the product that the repository does not hold.
// This part holds the open connections (by descriptor) and the active one, opens and closes connections, and raises
// the manager's events when they change (ConnectedConnectionsChanged, ActiveConnectionChanged, ConnectionDisconnected;
// ConnectionChanged and MetadataRefresh through OnConnectionChanged / OnMetadataRefresh, with the arguments src/ reads).
using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Common;

namespace FPMXLClient.Connection
{
    public partial class ConnectionManager
    {
        private static readonly Dictionary<ConnectionDescriptor, IConnection> _connections = new Dictionary<ConnectionDescriptor, IConnection>();
        private static ConnectionDescriptor _activeDescriptor;

        private static List<ConnectionDescriptor> OpenDescriptors()
        {
            lock (_connections)
                return _connections.Keys.ToList();
        }

        private static IConnection TryGet(ConnectionDescriptor descriptor)
        {
            if (descriptor == null)
                return null;
            lock (_connections)
            {
                IConnection connection;
                return _connections.TryGetValue(descriptor, out connection) ? connection : null;
            }
        }

        private static IUserConnection UserConnectionFor(ConnectionDescriptor descriptor) =>
            global::FPMXLClient.Office.UserConnectionManager.Instance.TryGetPersistedUserConnection(descriptor);

        // Opens a connection for the descriptor with the credentials (an open one is kept as it is) and, when asked
        // (makeActive), makes it the active connection. A refused logon leaves the manager as it was.
        private static void OpenConnection(ConnectionDescriptor descriptor, Credentials credentials, bool makeActive, object autoUpdateController)
        {
            if (descriptor == null)
                throw new ArgumentNullException("connectionDescriptor");
            if (TryGet(descriptor) == null)
            {
                var connection = ExtensionManager.CreateConnection(descriptor);
                if (!(bool)connection.Connect(descriptor, credentials))
                    throw new InvalidConnectionException("The connection " + descriptor.GetDisplayName() + " could not be opened.");
                var autoUpdate = connection.GetType().GetProperty("AutoUpdateController");
                if (autoUpdate != null && autoUpdate.CanWrite && (autoUpdateController == null || autoUpdate.PropertyType.IsInstanceOfType(autoUpdateController)))
                    autoUpdate.SetValue(connection, autoUpdateController);
                lock (_connections)
                    _connections[(ConnectionDescriptor)descriptor.Clone()] = connection;
                ConnectedConnectionsChanged?.Invoke(null, EventArgs.Empty);
                RaiseModuleConnectionsChanged(descriptor);
            }
            if (makeActive)
                ChangeActive(descriptor, true);
        }

        private static void CloseConnection(ConnectionDescriptor descriptor)
        {
            IConnection connection = TryGet(descriptor);
            if (connection == null)
                return;
            lock (_connections)
                _connections.Remove(descriptor);
            connection.Disconnect();
            bool activeClosed = descriptor.Equals(_activeDescriptor);
            if (activeClosed)
                _activeDescriptor = OpenDescriptors().FirstOrDefault();
            ConnectionDisconnected?.Invoke(null, new ConnectionDisconnectedEventArgs(descriptor));
            RaiseModuleConnectionsChanged(descriptor);
            ConnectedConnectionsChanged?.Invoke(null, EventArgs.Empty);
            if (activeClosed)
                ActiveConnectionChanged?.Invoke(null, EventArgs.Empty);
        }

        // Makes an open connection (or none) the active one; true when the active connection changed.
        private static bool ChangeActive(ConnectionDescriptor descriptor, bool raiseEvents)
        {
            if (descriptor != null && TryGet(descriptor) == null)
                return false;
            if (Equals(descriptor, _activeDescriptor))
                return false;
            _activeDescriptor = descriptor == null ? null : OpenDescriptors().First(d => d.Equals(descriptor));
            if (raiseEvents)
                ActiveConnectionChanged?.Invoke(null, EventArgs.Empty);
            return true;
        }

        // Opens another model of the active connection's environment; true when it changed.
        private static bool ChangeActiveApplication(string applicationName, bool raiseEvents)
        {
            IConnection connection = TryGet(_activeDescriptor);
            if (connection == null || string.IsNullOrEmpty(applicationName) || string.Equals(connection.GetActiveApplicationName(), applicationName, StringComparison.OrdinalIgnoreCase))
                return false;
            if (connection.GetApplication(applicationName) == null)
                throw new InvalidApplicationException("The connection has no model " + applicationName + ".");
            connection.SetActiveApplicationName(applicationName);
            if (raiseEvents)
                ActiveConnectionChanged?.Invoke(null, EventArgs.Empty);
            return true;
        }

        // Tells the add-in that the data behind a connection changed (its reports are refreshed).
        public static void OnConnectionChanged(IConnection connection) =>
            ConnectionChanged?.Invoke(null, new global::FPMXLClient.Bakery.ConnectionEventArgs { Connection = connection });

        // Tells the add-in that the metadata (models, dimensions, members) of the active connection changed; it reloads them.
        public static void OnMetadataRefresh(bool hidePaneWhenRefresh) =>
            MetadataRefresh?.Invoke(null, new BooleanEventArgs { BooleanValue = hidePaneWhenRefresh });
    }
}
