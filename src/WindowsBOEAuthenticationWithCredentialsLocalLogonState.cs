/*
 * Wrapper state installed after a Windows SSO failure when switching to basic is enabled. It asks
 * for user credentials and forwards credential processing and success to the wrapped Windows
 * state, whose builder and session field stay in use. On failure it releases the inner session and
 * returns (true, false) without changing Context.LogonState.
 */
using System;
using FPMXLClient.Common;

namespace FPMXLClient
{
    public class WindowsBOEAuthenticationWithCredentialsLocalLogonState : ILogonState
    {
        private WindowsBOEAuthenticationBaseLocalLogonState _inner;

        public WindowsBOEAuthenticationWithCredentialsLocalLogonState(WindowsBOEAuthenticationBaseLocalLogonState inner)
        {
            if (inner == null) { throw new ArgumentNullException("inner"); }
            _inner = inner;
        }

        public RequiresUserCredentialsResult RequiresUserCredentials()
        {
            return new RequiresUserCredentialsResult(true, false, null);
        }

        public void ProcessCredentialsBeforeConnect(bool providedByUser, ref Credentials credentials)
        {
            _inner.ProcessCredentialsBeforeConnect(providedByUser, ref credentials);
        }

        public ConnectionFailedResult ConnectionFailed(Exception ex)
        {
            _inner.ReleaseBoeSession();
            return new ConnectionFailedResult(true, false);
        }

        public void ConnectionSucess()
        {
            _inner.ConnectionSucess();
        }
    }
}
