/*
 * Windows BOE logon state built for WindowsBOEForSSM; it adds nothing to its base class.
 */
using FPMXLClient.Connection;
using FPMXLClient.Utils;

namespace FPMXLClient
{
    public class WindowsBOEAuthenticationForSSMLocalLogonState : WindowsBOEAuthenticationBaseLocalLogonState
    {
        public WindowsBOEAuthenticationForSSMLocalLogonState(LocalLogon context)
            : base(context)
        {
        }
    }
}
