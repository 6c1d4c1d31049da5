// Stand-in for FPMXLClient.Connection.ConnectionManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class ConnectionManager
    {
        public static event System.EventHandler ActiveConnectionChanged;
        public static void AddUserConnectionDesc(string connectionName, global::FPMXLClient.Common.Credentials userCredentials) { }
        public static System.Collections.Generic.IEnumerator<string> BOEDataSources { get; set; }
        public static bool BooksConnected { get; set; }
        public static event EventHandler BooksConnectionChanged;
        public static dynamic BooksProcessConnectionDescriptor { get; set; }
        public static bool CanManageCompanyFolder { get; set; }
        public static bool CanManageFiles(object connectionDescriptor) => default;
        public static void CloseAllConnections() { }
        public static event System.EventHandler ConnectedConnectionsChanged;
        public static event EventHandler ConnectionChanged;
        public static event System.EventHandler<ConnectionDisconnectedEventArgs> ConnectionDisconnected;
        public static bool ConnectionManagerDialogOpened { get; set; }
        public static IConnection CreateConnection(object connectionDescriptor) => default;
        public static IConnection CreateConnection(LocalConnectionDescriptor localConnectionDescriptor, global::FPMXLClient.Common.DrillThroughConnectionInfo connectionInfo) => default;
        public static void CreateDefaultConnection(object connectionDescriptor, object credentials, bool arg2, object autoUpdateController) { }
        public static void CreateDefaultConnection(object connectionDescriptor, object credentials, bool arg2, object autoUpdateController, System.Delegate selectVariables) { }
        public static void CreateDefaultConnection(global::FPMXLClient.Common.ConnectionDescriptor connectionDescriptor, global::FPMXLClient.Common.BPCCredentials arg1, bool arg2) { }
        public static dynamic DataManagerApplication { get; set; }
        public static bool DataManagerConnected { get; set; }
        public static IConnection DataManagerConnection { get; set; }
        public static event EventHandler DataManagerConnectionChanged;
        public static event EventHandler DefaultConnectionChanged;
        public static event EventHandler DefaultQueryChanged;
        public static void Disconnect(object connDescriptor) { }
        public static void DisconnectBooks() { }
        public static void DisconnectDataManager() { }
        public static event EventHandler FileManagementConnectionChanged;
        public static bool FilesManagementConnected { get; set; }
        public static IConnection FilesManagementConnection { get; set; }
        public static void ForceActiveConnectionChanged() { }
        public static dynamic GetActiveConnection() => default;
        public static System.Collections.Generic.Dictionary<global::FPMXLClient.Common.ConnectionDescriptor, IConnection> GetAllInitializedConnections() => new System.Collections.Generic.Dictionary<global::FPMXLClient.Common.ConnectionDescriptor, IConnection>();
        public static string GetBOEConnectionString(string dataSouceName) => default;
        public static dynamic GetBookProcessApplication() => default;
        public static dynamic GetConnection(object descriptor) => default;
        public static dynamic GetConnnectedBPC10ConnectionDescriptors() => default;
        public static dynamic GetFileManagementApplication() => default;
        public static dynamic GetFirstConnectedConnectionDescriptor(string arg0) => default;
        public static dynamic GetFirstConnectedConnectionDescriptor() => default;
        public static bool HasActiveConnection() => default;
        public static bool HasBOEDataSources { get; set; }
        public static bool HasConnectedBPC10Connection() => default;
        public static bool HasConnectedConnection() => default;
        public static bool HasConnectedFileServiceConnection() => default;
        public static bool HasConnectedFireFlyConnection() => default;
        public static bool HasConnectionWithDataEntryReadOnlySupport() => default;
        public static dynamic HasInputableQuery { get; set; }
        public static bool IsBPC(object connection) => default;
        public static bool IsConnected() => default;
        public static bool IsConnectionOpened(object connectionDescriptor) => default;
        public static bool IsFireFly(object conn) => default;
        public static bool IsNova(object connection) => default;
        public static bool IsNovaUserConnection(object userConnection) => default;
        public static void LoadExtensions(bool isExcel) { ExtensionManager.Load(isExcel); }
        public static void LoadMetaData(object targetConnection, LocalConnectionDescriptor localConnectionDescriptor, bool arg2) { }
        public static event EventHandler MetadataRefresh;
        public static bool MigrationConnected { get; set; }
        public static dynamic MigrationConnection { get; set; }
        public static void OnConnectedConnectionsChanged() { }
        public static bool SetActiveApplicationName(object arg0) => default;
        public static bool SetActiveApplicationName(object applicationName, bool arg1) => default;
        public static bool SetActiveConnectionDescriptor(object connectionDescriptor) => default;
        public static bool SetActiveConnectionDescriptor(object analyzerConnectionDescriptor, bool arg1) => default;
        public static void SetFirstConnectedConnectionDescriptor(object connDesc, string arg1) { }
        public static dynamic StaticConnectionDescription { get; set; }
        public static dynamic TryGetConnection(object connectionDescriptor) => default;
        public static bool TryGetUserConnectionDesc(string connectionName, ref global::FPMXLClient.Common.Credentials credentials) => false;
        public static void UnloadApplication(global::FPMXLClient.Common.ConnectionDescriptor connectionDescriptor) { }
        public static ConnectionExtensionManager ExtensionManager { get; } = new ConnectionExtensionManager();
        public static dynamic BooksProcessConnection { get; set; }
        public static dynamic ActiveConnectionDescriptor { get; set; }
        public static dynamic DataManagerConnectionDescriptor { get; set; }
        public static dynamic BooksConnectionDescriptor { get; set; }
        public static dynamic FilesManagementConnectedServerDescriptor { get; set; }
        public static dynamic MigrationConnectionDescriptor { get; set; }
        public static dynamic BooksConnection { get; set; }
    }
}
