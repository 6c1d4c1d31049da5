/*
 * Enterprise-credentials variant of the BOE logon state. Each instance creates one
 * EnterpriseCredentialsSSOSecurityBuilder and exposes it as SSOSecurityBuilder; the
 * product-specific Entreprise states derive from this class.
 */
using FPMXLClient.BOEIntegration;
using FPMXLClient.Connection;
using FPMXLClient.Utils;

namespace FPMXLClient
{
    public class EntrepriseBOEAuthenticationBaseLocalLogonState : BOEAuthenticationBaseLocalLogonState
    {
        private EnterpriseCredentialsSSOSecurityBuilder _entrepriseCredentialsSSOSecurityBuilder;
        protected override ISSOSecurityBuilder SSOSecurityBuilder { get { return _entrepriseCredentialsSSOSecurityBuilder; } }

        public EntrepriseBOEAuthenticationBaseLocalLogonState(LocalLogon context)
            : base(context)
        {
            _entrepriseCredentialsSSOSecurityBuilder = new EnterpriseCredentialsSSOSecurityBuilder();
            
        }     


    }
}
