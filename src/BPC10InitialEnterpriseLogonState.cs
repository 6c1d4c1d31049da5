/*
 * Decides whether an enterprise logon needs typed credentials and prepares what is sent on
 * connect. RequiresUserCredentials skips the prompt when an initialized REST connection already
 * targets the same server, then lets two helpers reuse information from other active connections,
 * and otherwise asks the user. ProcessCredentialsBeforeConnect fills in a missing logon ticket and
 * wraps the credentials as SAP-type BPCCredentials. An unauthorized failure moves the context to
 * BPC10InitialLogonState.
 */
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Persistence;
using System.Linq;
using Tracer = FPMXLClient.Logging.Tracer;
using FPMXLClient.Logging;
using System;
using FPMXLClient.Common.Connection;

namespace FPMXLClient
{
    public class BPC10InitialEnterpriseLogonState : BPC10LogonState
    {
        /// <summary>
        /// Instantiates this logon state.
        /// </summary>
        /// <param name="context">The context.</param>
        public BPC10InitialEnterpriseLogonState(BPC10Logon context) : base(context)
        {

        }

        #region LogonState implementation

        public override RequiresUserCredentialsResult RequiresUserCredentials()
        {
            // Check if there is already OIDC Connection
            var existingOIDCConnection = ConnectionManager.GetAllInitializedConnections()
                .Values.OfType<RESTConnection>()
                .FirstOrDefault(conn => ConnectionDescriptor.AreOnSameServer(conn.GetConnectionDescriptor(), Context.UserConnection.ConnectionDescriptor));
            // A match means the existing REST connection is used, so neither credentials nor
            // language are requested.
            if(existingOIDCConnection != null)
            {
                return new RequiresUserCredentialsResult(false, false, null);
            }

            // Check if BPCNW connection with backend API OAUTH2.0 exists
            RequiresUserCredentialsResult result;
            // The || short-circuits: the second helper runs only when the first returns false, and
            // result holds what the helper that returned true wrote.
            if (GetInfoFromBPCNWActiveConnection(out result) || GetInfoFromBAPIActiveConnection(out result))
            {
                return result;
            }

            // Neither helper found usable information, so the user is prompted.
            return new RequiresUserCredentialsResult(true, false, null);
        }

        public override void ProcessCredentialsBeforeConnect(bool providedByUser, ref Common.Credentials credentials)
        {
            // A ticket is requested only when none is present yet, using the decrypted user name
            // and password and the portal settings from UserPreferenceHelperBase.
            if (credentials != null && string.IsNullOrEmpty(credentials.SAPLogonTicket))
            {
                var userName = credentials.GetUserDecrypt();
                var password = credentials.GetPasswordDecrypt();
                credentials.SAPLogonTicket = GetSAPLogonTicket(userName, password, UserPreferenceHelperBase.PortalAdress, UserPreferenceHelperBase.UserNameParameter, UserPreferenceHelperBase.PasswordParameter);
            }
            if (credentials != null)
            {
                // The caller's reference is replaced with an SAP-type wrapper that carries the
                // ticket set above.
                credentials = new BPCCredentials(HttpCustomClientCredentialType.SAP, credentials);
            }
        }

        public override ConnectionFailedResult ConnectionFailed(System.Exception ex)
        {
            // Only UnauthorizedException changes the state; other errors are shown to the user
            // without looping.
            if (!(ex is UnauthorizedException))
            {
                return new ConnectionFailedResult(isLooping: false, silentException: false);
            }

            /// If we did not manage to log on in the first attempt then
            /// we will ask the user for credentials.
            Context.LogonState = new BPC10InitialLogonState(Context);
            return new ConnectionFailedResult(isLooping: false, silentException: true);
        }

        #endregion
    }
}
