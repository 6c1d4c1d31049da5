/*
 * Windows-credentials BOE logon state. It uses a WindowsCredentialsSSOSecurityBuilder and reports
 * that no user credentials are needed. On connection failure it releases the session, then either
 * switches the context to a credentials-prompting wrapper or stays in this state, depending on
 * FPMXlGlobals.SwitchFromSsoToBasicOnError.
 */
using System;
using FPMXLClient.BOEIntegration;
using FPMXLClient.Common;
using FPMXLClient.Utils;
namespace FPMXLClient
{
    public class WindowsBOEAuthenticationBaseLocalLogonState : BOEAuthenticationBaseLocalLogonState
    {
        private WindowsCredentialsSSOSecurityBuilder _windowsCredentialsSSOSecurityBuilder;
        protected override ISSOSecurityBuilder SSOSecurityBuilder { get { return _windowsCredentialsSSOSecurityBuilder; } }

        public WindowsBOEAuthenticationBaseLocalLogonState(LocalLogon context) : base(context)
        {
            _windowsCredentialsSSOSecurityBuilder = new WindowsCredentialsSSOSecurityBuilder();
        }


        public override RequiresUserCredentialsResult RequiresUserCredentials()
        {
            return new RequiresUserCredentialsResult(false, false, null);
        }

        public override ConnectionFailedResult ConnectionFailed(Exception ex)
        {
            ReleaseBoeSession();

            if (FPMXlGlobals.SwitchFromSsoToBasicOnError)
            {
                // The wrapper keeps this instance as its inner state, so a later success or
                // failure still acts on this instance's session.
                Context.LogonState = new WindowsBOEAuthenticationWithCredentialsLocalLogonState(this);
                return new ConnectionFailedResult(false, true);
            }
            Context.LogonState = this;
            return new ConnectionFailedResult(false, false);
        }
    }
}
