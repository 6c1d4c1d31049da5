/*
 * Entreprise BOE logon state built for EntrepriseBOEForBPCNW; it adds nothing to its base class.
 */
using FPMXLClient.Connection;

namespace FPMXLClient
{
    public class EntrepriseBOEAuthenticationForBPCNWLocalLogonState : EntrepriseBOEAuthenticationBaseLocalLogonState
    {

        public EntrepriseBOEAuthenticationForBPCNWLocalLogonState(LocalLogon context)
            : base(context)
        {

        }
    }
}
