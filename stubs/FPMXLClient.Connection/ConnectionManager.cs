// Stand-in for FPMXLClient.Connection.ConnectionManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them. The open connections, the active one and their
// events are kept in ConnectionManager.server.cs; connections are made by the extensions and talk to the local server.
using System;
using System.Linq;

namespace FPMXLClient.Connection
{
    public partial class ConnectionManager
    {
        public static event System.EventHandler ActiveConnectionChanged;
        public static void AddUserConnectionDesc(string connectionName, global::FPMXLClient.Common.Credentials userCredentials) { }
        public static System.Collections.Generic.IEnumerator<string> BOEDataSources { get; set; }
        public static dynamic BooksProcessConnectionDescriptor { get; set; }
        public static bool CanManageCompanyFolder { get; set; }
        public static void CloseAllConnections() { foreach (var descriptor in OpenDescriptors()) Disconnect(descriptor); }
        public static event System.EventHandler ConnectedConnectionsChanged;
        public static event EventHandler ConnectionChanged;
        public static event System.EventHandler<ConnectionDisconnectedEventArgs> ConnectionDisconnected;
        public static bool ConnectionManagerDialogOpened { get; set; }
        public static IConnection CreateConnection(object connectionDescriptor) => ExtensionManager.CreateConnection(connectionDescriptor as global::FPMXLClient.Common.ConnectionDescriptor);
        public static IConnection CreateConnection(LocalConnectionDescriptor localConnectionDescriptor, global::FPMXLClient.Common.DrillThroughConnectionInfo connectionInfo) => new ODBOConnection();
        public static void CreateDefaultConnection(object connectionDescriptor, object credentials, bool arg2, object autoUpdateController) => OpenConnection((global::FPMXLClient.Common.ConnectionDescriptor)connectionDescriptor, credentials as global::FPMXLClient.Common.Credentials, arg2, autoUpdateController);
        public static void CreateDefaultConnection(object connectionDescriptor, object credentials, bool arg2, object autoUpdateController, System.Delegate selectVariables) => OpenDefaultConnection((global::FPMXLClient.Common.ConnectionDescriptor)connectionDescriptor, credentials as global::FPMXLClient.Common.Credentials, arg2, autoUpdateController, selectVariables);
        public static void CreateDefaultConnection(global::FPMXLClient.Common.ConnectionDescriptor connectionDescriptor, global::FPMXLClient.Common.BPCCredentials arg1, bool arg2) => OpenConnection(connectionDescriptor, arg1, arg2, null);
        public static event EventHandler DefaultConnectionChanged;
        public static event EventHandler DefaultQueryChanged;
        public static void Disconnect(object connDescriptor) => CloseConnection(connDescriptor as global::FPMXLClient.Common.ConnectionDescriptor);
        public static void ForceActiveConnectionChanged() => ActiveConnectionChanged?.Invoke(null, System.EventArgs.Empty);
        public static dynamic GetActiveConnection() => TryGet(_activeDescriptor);
        public static System.Collections.Generic.Dictionary<global::FPMXLClient.Common.ConnectionDescriptor, IConnection> GetAllInitializedConnections() { lock (_connections) return new System.Collections.Generic.Dictionary<global::FPMXLClient.Common.ConnectionDescriptor, IConnection>(_connections); }
        public static string GetBOEConnectionString(string dataSouceName) => default;
        public static dynamic GetConnection(object descriptor) => descriptor is global::FPMXLClient.OlapUtilities.OlapApplication application ? ConnectionOf(application) : TryGet(descriptor as global::FPMXLClient.Common.ConnectionDescriptor);
        public static dynamic GetConnnectedBPC10ConnectionDescriptors() => OpenDescriptors().FindAll(d => d.IsBpc());
        public static dynamic GetFirstConnectedConnectionDescriptor(string arg0) => OpenDescriptors().Find(d => arg0 == "NonExclusiveConnectionId" ? !ExtensionManager.IsExclusive(UserConnectionFor(d)) : ExtensionManager.IsCompatible(UserConnectionFor(d), arg0));
        public static dynamic GetFirstConnectedConnectionDescriptor() => OpenDescriptors().Find(d => true);
        public static bool HasActiveConnection() => TryGet(_activeDescriptor) != null;
        public static bool HasBOEDataSources { get; set; }
        public static bool HasConnectedBPC10Connection() => OpenDescriptors().Exists(d => d.IsBpc());
        public static bool HasConnectedConnection() => OpenDescriptors().Count > 0;
        public static bool HasConnectedFireFlyConnection() => OpenDescriptors().Exists(d => d.IsFireFly());
        public static bool HasConnectionWithDataEntryReadOnlySupport() => GetAllInitializedConnections().Values.OfType<global::FPMXLClient.Connection.Interface.IPlanningFunctionConnection>().Any(c => c.HasQueryWithDataEntryReadOnlySupport);
        public static bool HasInputableQuery => GetAllInitializedConnections().Values.OfType<FireflyConnection>().Any(c => c.HasInputableQuery);
        public static bool IsBPC(object connection) => (connection as global::FPMXLClient.Common.ConnectionDescriptor ?? (connection as IConnection)?.GetConnectionDescriptor() as global::FPMXLClient.Common.ConnectionDescriptor)?.IsBpc() == true;
        public static bool IsConnected() => HasConnectedConnection();
        public static bool IsConnectionOpened(object connectionDescriptor) => TryGet(connectionDescriptor as global::FPMXLClient.Common.ConnectionDescriptor) != null;
        public static bool IsFireFly(object conn) => (conn as global::FPMXLClient.Common.ConnectionDescriptor ?? (conn as IConnection)?.GetConnectionDescriptor() as global::FPMXLClient.Common.ConnectionDescriptor)?.IsFireFly() == true;
        public static bool IsNova(object connection) => IsPlanning(connection as global::FPMXLClient.Common.ConnectionDescriptor ?? (connection as IConnection)?.GetConnectionDescriptor() as global::FPMXLClient.Common.ConnectionDescriptor);
        public static bool IsNovaUserConnection(object userConnection) => IsPlanning((userConnection as IUserConnection)?.ConnectionDescriptor as global::FPMXLClient.Common.ConnectionDescriptor);
        public static void LoadExtensions(bool isExcel) { ExtensionManager.Load(isExcel); }
        public static void LoadMetaData(object targetConnection, LocalConnectionDescriptor localConnectionDescriptor, bool arg2) => (targetConnection as ODBOConnection)?.LoadMetaData(localConnectionDescriptor.GetProperty(global::FPMXLClient.Common.ConnectionProperty.Cube), true, false);
        public static event EventHandler MetadataRefresh;
        public static void OnConnectedConnectionsChanged() => ConnectedConnectionsChanged?.Invoke(null, System.EventArgs.Empty);
        public static bool SetActiveApplicationName(object arg0) => SetActiveApplicationName(arg0, true);
        public static bool SetActiveApplicationName(object applicationName, bool arg1) => ChangeActiveApplication(applicationName as string, arg1);
        public static bool SetActiveConnectionDescriptor(object connectionDescriptor) => SetActiveConnectionDescriptor(connectionDescriptor, true);
        public static bool SetActiveConnectionDescriptor(object analyzerConnectionDescriptor, bool arg1) => ChangeActive(analyzerConnectionDescriptor as global::FPMXLClient.Common.ConnectionDescriptor, arg1);
        public static void SetFirstConnectedConnectionDescriptor(object connDesc, string arg1) { }
        public static dynamic StaticConnectionDescription { get; set; }
        public static dynamic TryGetConnection(object connectionDescriptor) => TryGet(connectionDescriptor as global::FPMXLClient.Common.ConnectionDescriptor);
        public static bool TryGetUserConnectionDesc(string connectionName, ref global::FPMXLClient.Common.Credentials credentials) => false;
        public static void UnloadApplication(global::FPMXLClient.Common.ConnectionDescriptor connectionDescriptor) => CloseConnection(connectionDescriptor);
        // The planning connections, whose changes wait in a planning session (PlanningSessionManager) until committed: the
        // Nova class and the BW query connections (FireflyConnection.session.cs).
        private static bool IsPlanning(global::FPMXLClient.Common.ConnectionDescriptor descriptor) =>
            descriptor != null && (descriptor.ConnClass == global::FPMXLClient.Common.ConnectionClass.Nova || descriptor.ConnClass == global::FPMXLClient.Common.ConnectionClass.NOVA || descriptor.IsFireFly());
        public static ConnectionExtensionManager ExtensionManager { get; } = new ConnectionExtensionManager();
        public static dynamic ActiveConnectionDescriptor { get => _activeDescriptor; set => ChangeActive(value as global::FPMXLClient.Common.ConnectionDescriptor, true); }
    }
}
