// Stand-in for FPMXLClient.Office.UserConnectionManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office
{
    public partial class UserConnectionManager
    {
        public System.Collections.Generic.List<global::FPMXLClient.Connection.IUserConnection> BpfUserConnection { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.Connection.IUserConnection>();
        public System.Collections.Generic.List<global::FPMXLClient.Connection.IUserConnection> ConnectedUserConnections { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.Connection.IUserConnection>();
        public global::FPMXLClient.Connection.IUserConnection GetUserConnectionForConnectionDescriptor(global::FPMXLClient.Common.ConnectionDescriptor connectionDescriptor, System.Collections.Generic.List<global::FPMXLClient.Connection.IUserConnection> userConnections) => default;
        public global::FPMXLClient.Connection.IUserConnection GetUserConnectionForConnectionDescriptor(global::FPMXLClient.Common.ConnectionDescriptor activeConnectionDescriptor, System.Collections.Generic.List<global::FPMXLClient.Connection.IUserConnection> arg1, bool arg2) => default;
        public System.Collections.Generic.List<global::FPMXLClient.Connection.IUserConnection> GetUserConnectionsToConnect(bool includeEvdreSheets) => default;
        public void InsertUserConnectionsForOtherApplications(object userConnections, System.Delegate displayUnpersistedConnectionsForOtherApplications) { }
        public System.Collections.Generic.List<global::FPMXLClient.Connection.IUserConnection> LoadAllUserConnections() => default;
        public System.Collections.Generic.List<global::FPMXLClient.Connection.IUserConnection> LoadUserConnectionsExcept(global::FPMXLClient.Common.ConnectionClass[] excluded) => default;
        public global::FPMXLClient.Connection.IUserConnection TryGetPersistedUserConnection(object currConnectionDescriptor) => default;
        public global::FPMXLClient.Connection.IUserConnection TryGetPersistedUserConnection(global::FPMXLClient.Common.ConnectionDescriptor editConnectionDescriptor, out bool isPersistedUserConnection) { isPersistedUserConnection = default; return default; }
        public global::FPMXLClient.Connection.IUserConnection TryGetPersistedUserConnection(global::FPMXLClient.Common.ConnectionDescriptor editConnectionDescriptor, bool arg1, out bool isPersistedUserConnection) { isPersistedUserConnection = default; return default; }
        public string TryGetPersistedUserConnectionName(global::FPMXLClient.Common.ConnectionDescriptor connectionDescriptor, object connectionUIWrapperription) => default;
    }
}
