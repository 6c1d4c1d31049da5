// Stand-in for FPMXLClient.Connection.ConnectionImpl, part of a library of the product that the repository does not hold.
// This part keeps the server session of a connection: the local server ends a session left idle longer than its user's
// SessionTimeout (LocalServer.xml); the next server call (a metadata call, a drill-through, a read or write of data) is then
// refused with SessionTimeoutException, and the connection is no longer logged on (its loaded models are still answered
// until they are unloaded or it logs on again). Data is read and written only through an
// open connection that is logged on (ForData), the worksheet functions' data too.
using System;
using System.Linq;

namespace FPMXLClient.Connection
{
    public partial class ConnectionImpl
    {
        private DateTime _lastServerCall;
        // The credentials of a session that the server ended: the connection still tells its user, environment and
        // descriptions, as it still answers its loaded models, until it logs on again or off.
        private global::FPMXLClient.Common.Credentials _endedCredentials;

        protected void CheckSession() => CheckSession(true);

        // An ended session is refused; the connection is then no longer logged on, unless the call leaves that to the next one.
        private void CheckSession(bool end)
        {
            if (_credentials == null)
                return;
            var timeout = LocalServer.Instance.GetSessionTimeout(_credentials.GetUserDecrypt());
            var now = DateTime.UtcNow;
            if (timeout.HasValue && now - _lastServerCall > timeout.Value)
            {
                if (end)
                {
                    _endedCredentials = _credentials;
                    _credentials = null;
                }
                throw new SessionTimeoutException(_connectionDescriptor);
            }
            _lastServerCall = now;
        }

        // The models a worksheet function may name (GetApplicationNameList); an ended session is refused but, as for its data,
        // left to the connection's next call to tell.
        internal System.Collections.Generic.List<string> GetFunctionModelNames()
        {
            CheckSession(false);
            return GetApplicationNameList();
        }

        // Whether the model is one this connection loaded and still answers.
        protected virtual bool HasLoaded(global::FPMXLClient.OlapUtilities.OlapApplication application) => _applications.ContainsValue(application);

        // The connection through which the worksheet functions read a model's data (its data and comment caches): the one that
        // loaded it, refused as ForData when it is not open or not logged on. An ended session is refused too, but as a
        // function's error is only its cell's text, the session's end is left to the connection's next call to tell.
        internal static ConnectionImpl ForData(global::FPMXLClient.OlapUtilities.OlapApplication application)
        {
            var connection = ConnectionManager.GetAllInitializedConnections().Values.OfType<ConnectionImpl>().FirstOrDefault(c => c.HasLoaded(application));
            if (connection?._credentials == null)
                throw new InvalidConnectionException("The connection of " + application?.ApplicationName + " is not open.");
            connection.CheckSession(false);
            return connection;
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
