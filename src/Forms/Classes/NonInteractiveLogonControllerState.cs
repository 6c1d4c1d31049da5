/*
 * Runs a logon with no prompts: it is a LogonController state that returns fixed credentials
 * instead of asking the user. Execute creates the Logon from the stored user connection, passes
 * this state in, and records the result on the controller. Connection failures are rethrown unless
 * they are silent and not looping.
 */
using System;
using FPMXLClient.Common;
using FPMXLClient.Connection;

namespace FPMXLClient.Forms.Classes
{
    public sealed class NonInteractiveLogonControllerState : LogonControllerState
    {
        Credentials _credentials;

        IUserConnection _userConnection;



        /// <summary>
        /// Keeps the user connection and credentials until Execute and GetCredentialsFromUser ask
        /// for them.
        /// </summary>
        public NonInteractiveLogonControllerState(LogonController context, IUserConnection userConnection, Credentials credentials) : base(context)
        {
            this._credentials = credentials;
            _userConnection = userConnection;
        }

        public override bool GetCredentialsFromUser(bool showLanguage, ref Credentials credentials)
        {
            // The showLanguage flag is ignored; the stored credentials are returned as given, null
            // included, and the result is always success.
            credentials = this._credentials;
            return true;
        }

        public override bool ShouldConnectWithNoUserCredentialsRequired()
        {
            return true;
        }

        public override void ConnectionFailed(Exception ex, ConnectionFailedResult result)
        {
            // Only a failure that is both silent and not looping is swallowed; every other case
            // rethrows the original exception to the caller of Execute.
            if (result.IsLooping || !result.SilentException)
            {
                throw ex;
            }

        }

        public override void Execute()
        {
            // Passing this state into CreateLogon is how the Logon reaches GetCredentialsFromUser
            // and ConnectionFailed above.
            this.Context.CurrentLogon = (Logon)Logon.CreateLogon(_userConnection, this);
            this.Context.LogonSucess = this.Context.CurrentLogon.Perform();
        }

        public override object CustomAction(string customActionName, params object[] actionParameters)
        {
            return null;
        }
    }
}
