// Stand-in for FPMXLClient.Connection.ConnectionImpl, part of a library of the product that the repository does not hold.
// This part keeps the server session of a connection: the local server ends a session left idle longer than its user's
// SessionTimeout (LocalServer.xml); the next server call (a metadata call, a drill-through, a read or write of data) is then
// refused with SessionTimeoutException, and the connection is no longer logged on (its loaded models are still answered
// until they are unloaded or it logs on again). Data is read and written only through an
// open connection that is logged on (ForData).
using System;

namespace FPMXLClient.Connection
{
    public partial class ConnectionImpl
    {
        private DateTime _lastServerCall;

        protected void CheckSession()
        {
            if (_credentials == null)
                return;
            var timeout = LocalServer.Instance.GetSessionTimeout(_credentials.GetUserDecrypt());
            var now = DateTime.UtcNow;
            if (timeout.HasValue && now - _lastServerCall > timeout.Value)
            {
                _credentials = null;
                throw new SessionTimeoutException(_connectionDescriptor);
            }
            _lastServerCall = now;
        }

        // The connection through which data of that descriptor is read or written: refused with InvalidConnectionException when
        // none is open or it is no longer logged on; its session is checked as at any server call.
        internal static ConnectionImpl ForData(global::FPMXLClient.Common.ConnectionDescriptor descriptor)
        {
            var connection = ConnectionManager.TryGetConnection(descriptor) as ConnectionImpl;
            if (connection?._credentials == null)
                throw new InvalidConnectionException("The connection " + descriptor?.GetDisplayName() + " is not open.");
            connection.CheckSession();
            return connection;
        }
    }
}
