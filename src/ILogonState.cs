/*
 * Callbacks for a logon flow: whether credentials are needed, adjusting credentials by ref before
 * connecting, and handling connection failure or success.
 */
namespace FPMXLClient
{
    using System;
    using FPMXLClient.Common;

    public interface ILogonState
    {
        RequiresUserCredentialsResult RequiresUserCredentials();

        void ProcessCredentialsBeforeConnect(bool providedByUser, ref Credentials credentials);

        ConnectionFailedResult ConnectionFailed(Exception ex);

        void ConnectionSucess();
    }
}
