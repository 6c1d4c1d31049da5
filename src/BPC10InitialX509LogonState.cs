/*
 * Logs on with the client certificate named on the user connection, never prompting. If the server
 * reports SAML, a token is obtained from the identity provider with that certificate and sent
 * along with it; any other reported type sends the certificate alone. An unauthorized failure
 * falls back to BPC10InitialLogonState.
 */
using FPMXLClient.BPCProxy.Common.Wcf;
using FPMXLClient.BPCProxy.Session;
using FPMXLClient.Common;
using FPMXLClient.Common.Connection;
using FPMXLClient.Common.Properties;
using System;
using System.Linq;
using FPMXLClient.Logging;

namespace FPMXLClient
{
    public class BPC10InitialX509LogonState : BPC10LogonState
    {
        /// <summary>
        /// Instantiates this logon state.
        /// </summary>
        /// <param name="context">The context.</param>
        public BPC10InitialX509LogonState(BPC10Logon context)
            : base(context)
        {

        }

        #region LogonState implementation

        public override RequiresUserCredentialsResult RequiresUserCredentials()
        {
            /// Get all comunication parameters from the server.
            var credentialInformation = GetClientCredentialInformation();
            
            Credentials credentials = null;
            
            if (credentialInformation.HttpCustomClientCredentialType == HttpCustomClientCredentialType.SAML)
            {
                // The helper takes the information by ref, so the SamlInformation read just below
                // is what the helper left in it.
                SamlHelper.GetSAMLTokenFromIdpUsingCertificate(Context.UserConnection.X509CertificateFullName, ref credentialInformation);
                
                credentials = new BPCCredentials(HttpCustomClientCredentialType.SAML)
                {
                    SAMLInformation = credentialInformation.SamlInformation,
                    X509Certificate = Context.UserConnection.X509CertificateFullName
                };
            }
            else
            {
                // Any non-SAML answer, including the UserNameAndPassword fallback used when the
                // server cannot be queried, is sent as a certificate logon.
                credentials = new BPCCredentials(HttpCustomClientCredentialType.X509Certificate)
                {
                    X509Certificate = Context.UserConnection.X509CertificateFullName
                };
            }

            return new RequiresUserCredentialsResult(requiresUserCredentials: false, requiresLanguage: false, credentials: credentials);
        }

        public override ConnectionFailedResult ConnectionFailed(System.Exception ex)
        {
            if (!(ex is UnauthorizedException))
            {
                return new ConnectionFailedResult(isLooping: false, silentException: false);
            }

            // The fallback state queries the server again and may prompt for a user name and
            // password.
            Context.LogonState = new BPC10InitialLogonState(Context);
            return new ConnectionFailedResult(isLooping: false, silentException: true);
        }

        #endregion

    }
}
