/*
 * Windows BOE logon state built for WindowsBOEForBPCNW; it adds nothing to its base class.
 */
using FPMXLClient.Connection;
using FPMXLClient.Utils;

namespace FPMXLClient
{
    public class WindowsBOEAuthenticationForBPCNWLocalLogonState : WindowsBOEAuthenticationBaseLocalLogonState
    {
        public WindowsBOEAuthenticationForBPCNWLocalLogonState(LocalLogon context)
            : base(context)
        {
        }
    }
}
