/*
 * Ties the Data Manager module to its own descriptor slot and connected flag in ConnectionManager.
 * Because it inherits the BPC10 filter, Check and ChangeConnection only offer connected
 * BPC10UserConnection entries when choosing one.
 */
using FPMXLClient.Common;
using FPMXLClient.Connection;

namespace FPMXLClient
{
    public class DataManagerModuleConnectionManager : BPC10ModuleConnectionManager
    {
        protected DataManagerModuleConnectionManager() {}

        public override ConnectionDescriptor ConnectionDescriptor
        {
            get { return ConnectionManager.DataManagerConnectionDescriptor; }
            protected set { ConnectionManager.DataManagerConnectionDescriptor = value; }
        }

        protected override bool IsConnected()
        {
            return ConnectionManager.DataManagerConnected;
        }

        public static readonly DataManagerModuleConnectionManager Instance = new DataManagerModuleConnectionManager();
    }
}
