// Stand-in for FPMXLClient.Connection.ConnectionImpl, part of a library of the product that the repository does not hold.
// This part keeps the server session of a connection: the local server ends a session left idle longer than its user's
// SessionTimeout (LocalServer.xml); the next server call is then refused with SessionTimeoutException, and the connection
// is no longer logged on.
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
                _applications.Clear();
                throw new SessionTimeoutException(_connectionDescriptor);
            }
            _lastServerCall = now;
        }
    }
}
