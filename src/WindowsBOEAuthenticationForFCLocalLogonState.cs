/*
 * Windows BOE logon state built for WindowsBOEForFC; it adds nothing to its base class.
 */
using FPMXLClient.Connection;
using FPMXLClient.Utils;

namespace FPMXLClient
{
    public class WindowsBOEAuthenticationForFCLocalLogonState: WindowsBOEAuthenticationBaseLocalLogonState
    {
        public WindowsBOEAuthenticationForFCLocalLogonState(LocalLogon context)
            : base(context)
        {
        }       
    }
}
