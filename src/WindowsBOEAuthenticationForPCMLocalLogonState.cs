/*
 * Windows BOE logon state built for WindowsBOEForPCM; it adds nothing to its base class.
 */
using FPMXLClient.Connection;
using FPMXLClient.Utils;

namespace FPMXLClient
{
    public class WindowsBOEAuthenticationForPCMLocalLogonState : WindowsBOEAuthenticationBaseLocalLogonState
    {
        public WindowsBOEAuthenticationForPCMLocalLogonState(LocalLogon context)
            : base(context)
        {
        }
    }
}
