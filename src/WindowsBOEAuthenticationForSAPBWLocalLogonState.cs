/*
 * Windows BOE logon state built for WindowsBOEForSAPBW; it adds nothing to its base class.
 */
using FPMXLClient.Connection;
using FPMXLClient.Utils;

namespace FPMXLClient
{
    public class WindowsBOEAuthenticationForSAPBWLocalLogonState : WindowsBOEAuthenticationBaseLocalLogonState
    {
        public WindowsBOEAuthenticationForSAPBWLocalLogonState(LocalLogon context)
            : base(context)
        {
        }
    }
}
