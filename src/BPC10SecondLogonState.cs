/*
 * Prompts the user and sends the typed credentials with the type chosen when this state was
 * created, which BPC10InitialLogonState takes from the server's rejection. Further failures are
 * reported without a state change.
 */
using FPMXLClient.BPCProxy.Common.Wcf;
using FPMXLClient.Common;
using FPMXLClient.Common.Connection;
using FPMXLClient.Connection;
using System.Linq;

namespace FPMXLClient
{
    public class BPC10SecondLogonState : BPC10LogonState
    {
        /// <summary>
        /// Instantiates this logon state.
        /// </summary>
        /// <param name="context">The context.</param>
        public BPC10SecondLogonState(BPC10Logon context, HttpCustomClientCredentialType credentialsType) : base(context)
        {
            _credentialsType = credentialsType; 
        }

        #region LogonState implementation

        public override RequiresUserCredentialsResult RequiresUserCredentials()
        {
            /// Return that we need credentials from the user.
            return new RequiresUserCredentialsResult(requiresUserCredentials: true, requiresLanguage: false, credentials: null);
        }

        public override void ProcessCredentialsBeforeConnect(bool providedByUser, ref Common.Credentials credentials)
        {
            if (!providedByUser)
            {
                return;
            }

            
            // Only user-typed credentials are rewrapped, with the type stored by the constructor.
            credentials = new BPCCredentials(_credentialsType, credentials);
        }

        public override ConnectionFailedResult ConnectionFailed(System.Exception ex)
        {            
            return new ConnectionFailedResult(isLooping: false, silentException: false);
        }


        /// <summary>
        /// Credential type applied to every user-supplied credential, fixed for the life of this
        /// state.
        /// </summary>
        HttpCustomClientCredentialType _credentialsType;


        #endregion
    }
}
