using FPMXLClient.Connection;

namespace FPMXLClient
{
    ///<summary>
    /// FilesManagement module is a special case, this must be kept outside of EPM specific connection code
    ///</summary>
    public class FilesManagementModuleConnectionManager : ModuleConnectionManager
    {
        protected FilesManagementModuleConnectionManager(){}

        public override FPMXLClient.Common.ConnectionDescriptor ConnectionDescriptor
        {
            get { return FPMXLClient.Connection.ConnectionManager.FilesManagementConnectedServerDescriptor; }
            protected set { FPMXLClient.Connection.ConnectionManager.FilesManagementConnectedServerDescriptor = value; }
        }

        protected override bool IsConnected()
        {
            return FPMXLClient.Connection.ConnectionManager.FilesManagementConnected;
        }

        ///<summary>
        /// Filter out connections that can't manage files
        ///</summary>
        ///<param name="userConnections"></param>
        protected override void FilterConnections(System.Collections.Generic.List<IUserConnection> userConnections)
        {
            userConnections.RemoveAll(uc => !ConnectionManager.CanManageFiles(uc.ConnectionDescriptor));
        }

        public static readonly FilesManagementModuleConnectionManager Instance = new FilesManagementModuleConnectionManager();
    }
}
