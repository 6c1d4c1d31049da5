// Stand-in for FPMXLClient.Connection.ConnectionExtensionManager, part of a library of the product that the repository does not hold.
// This part makes the connection for a descriptor: the one the extension of its class makes (its ConnectionInstance; for a
// Firefly descriptor of a class that no extension has, the BW extension's), else a connection to the local server (LocalServer.cs).
using System.Linq;
using FPMXLClient.Common;

namespace FPMXLClient.Connection
{
    public partial class ConnectionExtensionManager
    {
        public IConnection CreateConnection(ConnectionDescriptor descriptor)
        {
            var extension = descriptor == null ? null : Extensions.FirstOrDefault(e => e.ConnectionType == descriptor.ConnClass)
                ?? (descriptor.IsFireFly() ? Extensions.FirstOrDefault(e => e.ConnectionType == ConnectionClass.FireflyBW) : null);
            var instance = extension?.GetType().GetProperty("ConnectionInstance")?.GetValue(extension) as IConnection;
            return instance ?? (descriptor != null && descriptor.IsBpc() ? new BPC10Connection() : (IConnection)new ConnectionImpl());
        }
    }
}
