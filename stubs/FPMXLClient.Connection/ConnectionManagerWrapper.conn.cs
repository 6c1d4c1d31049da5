// Stand-in for FPMXLClient.Connection.ConnectionManagerWrapper (product library): the IConnectionManager service that ObjectHelper
// registers; it hands each call to the static ConnectionManager.
namespace FPMXLClient.Connection
{
    public partial class ConnectionManagerWrapper : IConnectionManager
    {
        public bool CanManageFiles(object connection) => ConnectionManager.CanManageFiles(connection);
        public IConnection GetActiveConnection() => ConnectionManager.GetActiveConnection() as IConnection;
        public IConnection GetConnection(global::FPMXLClient.Common.IConnectionDescriptor connectionDescriptor) => ConnectionManager.GetConnection(connectionDescriptor) as IConnection;
        public global::FPMXLClient.Common.ConnectionDescriptor StaticConnectionDescription
        {
            get => ConnectionManager.StaticConnectionDescription as global::FPMXLClient.Common.ConnectionDescriptor;
            set => ConnectionManager.StaticConnectionDescription = value;
        }
    }
}
