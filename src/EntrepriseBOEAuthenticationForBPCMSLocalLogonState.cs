/*
 * Entreprise BOE logon state built for EntrepriseBOEForBPCMS; it adds nothing to its base class.
 */
using FPMXLClient.Connection;

namespace FPMXLClient
{
    public class EntrepriseBOEAuthenticationForBPCMSLocalLogonState: EntrepriseBOEAuthenticationBaseLocalLogonState
    {

        public EntrepriseBOEAuthenticationForBPCMSLocalLogonState(LocalLogon context) : 
            base(context)
        {
            
        }
    }
}
