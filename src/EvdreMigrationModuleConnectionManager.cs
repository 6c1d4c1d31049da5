/*
 * Ties the EVDRE migration wizard to ConnectionManager's migration descriptor and connected flag.
 * Because it inherits the BPC10 filter, Check only auto-picks, and ChangeConnection only lists,
 * connected BPC10UserConnection entries.
 */
using FPMXLClient.Common;
using FPMXLClient.Connection;

namespace FPMXLClient
{
    /// <summary>
    /// For EVDRE Wizard
    /// </summary>
    public class EvdreMigrationModuleConnectionManager : BPC10ModuleConnectionManager
    {
        protected EvdreMigrationModuleConnectionManager() { }

        public override ConnectionDescriptor ConnectionDescriptor
        {
            get { return ConnectionManager.MigrationConnectionDescriptor; }
            protected set { ConnectionManager.MigrationConnectionDescriptor = value; }
        }

        protected override bool IsConnected()
        {
            return ConnectionManager.MigrationConnected;
        }

        /// <summary>
        /// The single shared instance used by callers; the constructor is protected.
        /// </summary>
        public static readonly EvdreMigrationModuleConnectionManager Instance = new EvdreMigrationModuleConnectionManager();
    }
}
