// Stand-in for FPMXLClient.Connection.ConnectionDisconnectedEventArgs, part of a library of the product that the repository does not hold.
// This part: the descriptor of the connection that was closed.
namespace FPMXLClient.Connection
{
    public partial class ConnectionDisconnectedEventArgs : System.EventArgs
    {
        public ConnectionDisconnectedEventArgs(global::FPMXLClient.Common.ConnectionDescriptor connectionDescriptor) { ConnectionDescriptor = connectionDescriptor; }
        public ConnectionDisconnectedEventArgs() { }
        public global::FPMXLClient.Common.ConnectionDescriptor ConnectionDescriptor { get; }
    }
}
