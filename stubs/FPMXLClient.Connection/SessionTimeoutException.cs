// Stand-in for the answer of the servers behind the connections to a call made on a session that has timed out (see
// ConnectionImpl.session.cs); it names the connection whose session ended.
namespace FPMXLClient.Connection
{
    public class SessionTimeoutException : System.Exception
    {
        public SessionTimeoutException(global::FPMXLClient.Common.ConnectionDescriptor connectionDescriptor)
            : base("The session of " + connectionDescriptor?.GetDisplayName() + " has timed out.")
        {
            ConnectionDescriptor = connectionDescriptor;
        }

        public global::FPMXLClient.Common.ConnectionDescriptor ConnectionDescriptor { get; }
    }
}
