/*
 * Entreprise BOE logon state built for EntrepriseBOEForFC; it adds nothing to its base.
 */
using FPMXLClient.Connection;

namespace FPMXLClient
{
    public class EntrepriseBOEAuthenticationForFCLocalLogonState : EntrepriseBOEAuthenticationBaseLocalLogonState
    {
        public EntrepriseBOEAuthenticationForFCLocalLogonState(LocalLogon context)
            : base(context)
        {
        }     
    }
}
