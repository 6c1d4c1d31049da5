/*
 * Returns the open/save manager that fits the kind of files server currently connected. A server
 * of the BPC family gets a my-folder manager; any other connection class gets a server manager.
 */
using FPMXLClient.Actions.Data;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.Connection;

namespace FPMXLClient
{
    /// <summary>
    /// factory for the open/save manager matching the connected files server
    /// </summary>
    public class EPMOpenSaveProvider
    {
        /// <summary>
        /// A new manager is built on every read, so callers must not expect the same instance
        /// twice.
        /// </summary>
        public static IOfficeOpenSave OpenSave
        {
            get
            {
                
                if (ConnectionManager.FilesManagementConnected)
                {
                    IOfficeOpenSave ret = null;
                    var connectionDescriptor = ConnectionManager.FilesManagementConnectedServerDescriptor;
                    switch (connectionDescriptor.ConnClass)
                    {
                        case ConnectionClass.BPC:
                        case ConnectionClass.BPCFileService:
                        case ConnectionClass.BPCOnline:
                            ret = new OpenSaveMyFolderManager();
                            break;
                        case ConnectionClass.EPMOnline:
                        case ConnectionClass.EVDRE:                            
                        case ConnectionClass.XLC:
                        // The default label shares this branch, so any connection class not listed
                        // before it also gets the server manager.
                        default:
                            ret = new OpenSaveServerManager();
                            break;
                    }

                    return ret;
                }
                // Reached only when no files-management connection is open. Callers must be ready
                // for this exception instead of a null.
                throw new System.Exception(Resources.IDS_OPENSAVE_WORKBOOK_NOT_CONNECTED);
            }
        }
    }
}
