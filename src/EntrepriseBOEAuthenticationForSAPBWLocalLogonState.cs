/*
 * Entreprise BOE logon state built for EntrepriseBOEForSAPBW; it adds nothing to its base class.
 */
using FPMXLClient.Connection;

namespace FPMXLClient
{
    public class EntrepriseBOEAuthenticationForSAPBWLocalLogonState : EntrepriseBOEAuthenticationBaseLocalLogonState
    {

        public EntrepriseBOEAuthenticationForSAPBWLocalLogonState(LocalLogon context)
            : base(context)
        {

        }
    }
}
