/*
 * Runs the server-driven first logon attempt. It asks the server which credential type it expects,
 * then supplies Windows identity credentials, prompts the user, or stops with an exception for
 * X509 and unknown types. The server answer is kept in globalClientCredential.
 * ProcessCredentialsBeforeConnect uses that field to fetch a SAML token and to wrap user input,
 * and ConnectionFailed uses it to pick the type for BPC10SecondLogonState. RequiresUserCredentials
 * must therefore run first for the other two to see the server's settings.
 */
using FPMXLClient.Common;
using FPMXLClient.Common.Connection;
using FPMXLClient.BPCProxy.Common.Wcf;
using System;
using FPMXLClient.Connection;
using System.Linq;
using FPMXLClient.Logging;
using FPMXLClient.Common.Properties;
using FPMXLClient.BPCProxy.Session;

namespace FPMXLClient
{
    public class BPC10InitialLogonState : BPC10LogonState
    {
        /// <summary>
        /// Server-reported credential information from the last RequiresUserCredentials call; null
        /// until then, and replaced by the SAML helper's result once a token is fetched.
        /// </summary>
        private GlobalClientCredentialInformation globalClientCredential;

        /// <summary>
        /// Instantiates this logon state.
        /// </summary>
        /// <param name="context">The context.</param>
        public BPC10InitialLogonState(BPC10Logon context) : base(context)
        {

        }

        #region LogonState implementation

        public override RequiresUserCredentialsResult RequiresUserCredentials()
        {
            // Check if there is already OIDC Connection
            var existingOIDCConnection = ConnectionManager.GetAllInitializedConnections()
                .Values.OfType<RESTConnection>()
                .FirstOrDefault(conn => ConnectionDescriptor.AreOnSameServer(conn.GetConnectionDescriptor(), Context.UserConnection.ConnectionDescriptor));
            // An initialized REST connection to the same server makes a new logon unnecessary;
            // globalClientCredential is not updated on this path.
            if (existingOIDCConnection != null)
            {
                return new RequiresUserCredentialsResult(false, false, null);
            }

            /// Get all comunication parameters from the server.
            var credentialInformation = GetClientCredentialInformation();
            // If the server could not be queried, the base helper returns UserNameAndPassword,
            // which leads to the prompt branch below.
            globalClientCredential = credentialInformation;

            // Certificate logon is not handled by this state, so it stops with an error instead of
            // prompting.
            if (credentialInformation.HttpCustomClientCredentialType == HttpCustomClientCredentialType.X509Certificate)
            {
                Tracer.Error(LoggingCategory.AnalyzerOne, "X509 certificate required for connecting to the server.", new object[0]);
                throw new FPMXLClientException(Resources.ServerRequiresClientCertificateError);
            }

            // Seamless and Basic connect without a prompt, using credentials built from the
            // current Windows identity.
            if (credentialInformation.HttpCustomClientCredentialType == HttpCustomClientCredentialType.Seamless ||
                credentialInformation.HttpCustomClientCredentialType == HttpCustomClientCredentialType.Basic)
            {
                var credentials = BPCCredentials.CreateWithWindowsAndCurrentIdentity();
                return new RequiresUserCredentialsResult(requiresUserCredentials: false, requiresLanguage: false, credentials: credentials);

            } 
            else if (credentialInformation.HttpCustomClientCredentialType == HttpCustomClientCredentialType.UserNameAndPassword ||
                credentialInformation.HttpCustomClientCredentialType == HttpCustomClientCredentialType.SAML)
            {
                /// Return that we need credentials from the user.
                return new RequiresUserCredentialsResult(requiresUserCredentials: true, requiresLanguage: false, credentials: null);
            }
            else
            {
                // Any credential type not matched above ends the logon with an exception.
                Logger.Error(LoggingCategory.AnalyzerOne, "X509 certificate required");
                throw new FPMXLClientException(Resources.UnsupportedAuthenticationMethod);
            }
        }

        public override void ProcessCredentialsBeforeConnect(bool providedByUser, ref Common.Credentials credentials)
        {
            // Credentials not typed by the user, such as the Windows identity ones returned above,
            // pass through unchanged.
            if (!providedByUser)
            {
                return;
            }

            // A SAML token is fetched only when the server reported an identity provider address;
            // the helper's returned information replaces the stored one, so the SAMLInformation
            // attached below comes from it.
            if (credentials != null && globalClientCredential != null && !string.IsNullOrEmpty(globalClientCredential.SamlInformation.IdpAdress))
            {
                var userName = credentials.GetUserDecrypt();                
                var password = credentials.GetPasswordDecrypt();
                globalClientCredential = SamlHelper.GetSAMLTokenFromIdp(userName, password, globalClientCredential);
            }

            if (credentials != null)
            {
                // The wrapper takes the credential type the server reported, and the SAML
                // information travels with the credentials.
                credentials = new BPCCredentials(globalClientCredential.HttpCustomClientCredentialType, credentials)
                {
                    SAMLInformation = globalClientCredential == null? null : globalClientCredential.SamlInformation
                };
            }
        }

        public override ConnectionFailedResult ConnectionFailed(System.Exception ex)
        {
            UnauthorizedException uae = ex as UnauthorizedException;

            // Non-authorization failures are shown to the user and keep the current state.
            if (uae == null)
            {
                return new ConnectionFailedResult(isLooping: false, silentException: false);
            }


            // The unauthorized exception carries the credential information the server sent back
            // with the rejection.
            var releasedDefaults = FPMXLClient.BPCProxy.Common.Wcf.ExceptionHelper.GetCredentialInformationFromUnauthorizedException(uae);

            // When the rejection says SAP, the information stored by RequiresUserCredentials is
            // preferred if present, so the second state keeps the type first reported.
            if(releasedDefaults.HttpCustomClientCredentialType == HttpCustomClientCredentialType.SAP)
            {
                /// For some kind of seamless login use the defaults that I specified.
                releasedDefaults = this.globalClientCredential ?? releasedDefaults;
            }

            /// If we did not manage to log on in the first attempt then
            /// we will ask the user for credentials.
            Context.LogonState = new BPC10SecondLogonState(Context, releasedDefaults.HttpCustomClientCredentialType);

            // Looping is reported only when the first attempt used a no-prompt type: a Basic
            // server rejecting the logon gives isLooping true and a visible error, while a
            // UserNameAndPassword server gives isLooping false and a silent switch to the prompt.
            bool showTimeoutError = globalClientCredential != null &&
                                    (globalClientCredential.HttpCustomClientCredentialType == HttpCustomClientCredentialType.Seamless ||
                                    globalClientCredential.HttpCustomClientCredentialType == HttpCustomClientCredentialType.Basic);

            return new ConnectionFailedResult(isLooping: showTimeoutError, silentException: !showTimeoutError);
        }

        #endregion

    }
}
