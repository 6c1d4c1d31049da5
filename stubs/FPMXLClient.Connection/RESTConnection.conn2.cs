// Stand-in for FPMXLClient.Connection.RESTConnection, part of a library of the product that the repository does not hold.
// This part gives the type the connection base (which implements IConnection) that src/ converts it to, and the server's
// session: src/ asks no credentials for a logon to a server that another of its connections is open on (BPC10InitialLogonState),
// and such a logon joins that connection's session (its user).
using System.Linq;

namespace FPMXLClient.Connection
{
    public partial class RESTConnection : ConnectionImpl
    {
        public override dynamic Connect(global::FPMXLClient.Common.ConnectionDescriptor connectionDescriptor, global::FPMXLClient.Common.Credentials credentials) =>
            base.Connect(connectionDescriptor, credentials ?? ConnectionManager.GetAllInitializedConnections().Values.OfType<RESTConnection>()
                .Where(c => c != this && c._credentials != null && global::FPMXLClient.Common.ConnectionDescriptor.AreOnSameServer(c._connectionDescriptor, connectionDescriptor))
                .Select(c => c._credentials).FirstOrDefault());
    }
}
