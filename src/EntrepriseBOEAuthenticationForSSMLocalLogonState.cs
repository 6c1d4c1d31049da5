/*
 * Entreprise BOE logon state built for EntrepriseBOEForSSM; it adds nothing to its base class.
 */
using FPMXLClient.Connection;

namespace FPMXLClient
{
    public class EntrepriseBOEAuthenticationForSSMLocalLogonState : EntrepriseBOEAuthenticationBaseLocalLogonState
    {

        public EntrepriseBOEAuthenticationForSSMLocalLogonState(LocalLogon context) : 
            base(context)
        {
            
        }
    }
}
