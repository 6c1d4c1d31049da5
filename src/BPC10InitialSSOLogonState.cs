/*
 * Tries a logon with the single-sign-on credentials held on the context, without prompting, and on
 * an unauthorized failure clears them and lets the context choose the next state.
 */
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;

namespace FPMXLClient
{
    public class BPC10InitialSSOLogonState : BPC10LogonState
    {
        /// <summary>
        /// Instantiates this logon state.
        /// </summary>
        /// <param name="context">The context.</param>
        public BPC10InitialSSOLogonState(BPC10Logon context) : base(context)
        {

        }

        #region LogonState implementation

        public override RequiresUserCredentialsResult RequiresUserCredentials()
        {
            /// Try to log on with current user
            return new RequiresUserCredentialsResult(false, false, Context.SSOCredentials);
        }

        public override ConnectionFailedResult ConnectionFailed(System.Exception ex)
        {
            if (!(ex is UnauthorizedException))
            {
                return new ConnectionFailedResult(isLooping: false, silentException: false);
            }
            
            // Cleared first, so the rejected SSO credentials are no longer on the context when
            // InitializeLogonState picks the next state.
            Context.SSOCredentials = null;
            Context.InitializeLogonState();
            return new ConnectionFailedResult(isLooping: false, silentException: true);
        }

        #endregion

    }
}
