/*
 * A BOE-specific logon that installs a BOELogonState as its logon state.
 */
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Persistence;

namespace FPMXLClient
{
    public class BOELogon : Logon<BOEUserConnection>
    {
        public BOELogon(BOEUserConnection userConnection, ICredentialsService credentialsService)
            : base(userConnection, credentialsService)
        {
        }

        /// <summary>
        /// Called by the base Logon to create the state object.
        /// </summary>
        internal override void InitializeLogonState()
        {
            LogonState = new BOELogonState(this);
        }
    }
}
