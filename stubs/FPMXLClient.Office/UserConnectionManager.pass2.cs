// Stand-in for FPMXLClient.Office.UserConnectionManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; lookups answer from the user's connection list (UserConnectionManager.server.cs).
using System;

namespace FPMXLClient.Office
{
    public partial class UserConnectionManager
    {
        public System.Collections.Generic.List<global::FPMXLClient.Connection.IUserConnection> BpfUserConnection { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.Connection.IUserConnection>();
        public global::FPMXLClient.Connection.IUserConnection GetUserConnectionForConnectionDescriptor(global::FPMXLClient.Common.ConnectionDescriptor connectionDescriptor, System.Collections.Generic.List<global::FPMXLClient.Connection.IUserConnection> userConnections) => userConnections?.Find(uc => connectionDescriptor != null && connectionDescriptor.Equals(uc.ConnectionDescriptor as global::FPMXLClient.Common.ConnectionDescriptor));
        public global::FPMXLClient.Connection.IUserConnection GetUserConnectionForConnectionDescriptor(global::FPMXLClient.Common.ConnectionDescriptor activeConnectionDescriptor, System.Collections.Generic.List<global::FPMXLClient.Connection.IUserConnection> arg1, bool arg2) => GetUserConnectionForConnectionDescriptor(activeConnectionDescriptor, arg1) ?? (arg2 ? arg1?.Find(uc => global::FPMXLClient.Common.ConnectionDescriptor.AreEqualAtApplicationLevel(activeConnectionDescriptor, uc.ConnectionDescriptor)) : null);
        public System.Collections.Generic.List<global::FPMXLClient.Connection.IUserConnection> LoadAllUserConnections() { lock (_sync) return new System.Collections.Generic.List<global::FPMXLClient.Connection.IUserConnection>(Persisted); }
        public System.Collections.Generic.List<global::FPMXLClient.Connection.IUserConnection> LoadUserConnectionsExcept(global::FPMXLClient.Common.ConnectionClass[] excluded) => LoadAllUserConnections().FindAll(uc => !(uc.ConnectionDescriptor is global::FPMXLClient.Common.ConnectionDescriptor d && System.Array.IndexOf(excluded ?? new global::FPMXLClient.Common.ConnectionClass[0], d.ConnClass) >= 0));
        public global::FPMXLClient.Connection.IUserConnection TryGetPersistedUserConnection(object currConnectionDescriptor) => TryGetPersistedUserConnection(currConnectionDescriptor as global::FPMXLClient.Common.ConnectionDescriptor, out bool _);
        public global::FPMXLClient.Connection.IUserConnection TryGetPersistedUserConnection(global::FPMXLClient.Common.ConnectionDescriptor editConnectionDescriptor, out bool isPersistedUserConnection) => TryGetPersistedUserConnection(editConnectionDescriptor, true, out isPersistedUserConnection);
        public global::FPMXLClient.Connection.IUserConnection TryGetPersistedUserConnection(global::FPMXLClient.Common.ConnectionDescriptor editConnectionDescriptor, bool arg1, out bool isPersistedUserConnection)
        {
            // The persisted connection with that descriptor (or name); else, when asked for (arg1), a new one of the kind the descriptor calls for.
            var persisted = FindPersisted(editConnectionDescriptor);
            isPersistedUserConnection = persisted != null;
            return persisted ?? (arg1 && editConnectionDescriptor != null ? CreateUserConnection(editConnectionDescriptor) : null);
        }
        // The name of the persisted connection with that descriptor; else the given text (the connection's description).
        public string TryGetPersistedUserConnectionName(global::FPMXLClient.Common.ConnectionDescriptor connectionDescriptor, object connectionUIWrapperription) => FindPersisted(connectionDescriptor)?.Name ?? connectionUIWrapperription as string;
    }
}
