/*
 * Windows BOE logon state built for WindowsBOEForBPCMS; it adds nothing to its base class.
 */
using FPMXLClient.Connection;
using FPMXLClient.Utils;

namespace FPMXLClient
{
    public class WindowsBOEAuthenticationForBPCMSLocalLogonState : WindowsBOEAuthenticationBaseLocalLogonState
    {
        public WindowsBOEAuthenticationForBPCMSLocalLogonState(LocalLogon context)
            : base(context)
        {
        }
    }
}
