/*
 * Entreprise BOE logon state built for EntrepriseBOEForPCM; it adds nothing to its base class.
 */
using FPMXLClient.Connection;

namespace FPMXLClient
{
    public class EntrepriseBOEAuthenticationForPCMLocalLogonState : EntrepriseBOEAuthenticationBaseLocalLogonState
    {

        public EntrepriseBOEAuthenticationForPCMLocalLogonState(LocalLogon context) : 
            base(context)
        {
            
        }
    }
}
