/*
 * LDAP-credentials variant of the BOE logon state. Each instance creates one
 * LdapCredentialsSSOSecurityBuilder and exposes it as SSOSecurityBuilder, and otherwise keeps the
 * base behavior, including asking for user credentials.
 */
using FPMXLClient.BOEIntegration;
using FPMXLClient.Connection;
using FPMXLClient.Utils;

namespace FPMXLClient
{
    public class LdapBOEAuthenticationBaseLogonState : BOEAuthenticationBaseLocalLogonState
    {
        private LdapCredentialsSSOSecurityBuilder _ldapCredentialsSSOSecurityBuilder;
        protected override ISSOSecurityBuilder SSOSecurityBuilder { get { return _ldapCredentialsSSOSecurityBuilder; } }

        public LdapBOEAuthenticationBaseLogonState(LocalLogon context) : base(context)
        {
            _ldapCredentialsSSOSecurityBuilder = new LdapCredentialsSSOSecurityBuilder();            
        }      
    }
}
