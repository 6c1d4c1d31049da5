using System.Linq;
using FPMXLClient.Common;
using FPMXLClient.Connection;

namespace FPMXLClient
{
    public partial class PAKOfficeFileTargetActionLinkExecutor<TActionLink, TAction, TActionParameters, TActionContext, TActionContextItem, TPresentation>
    {
        /// <summary>
        /// Connection that serves the queries of the opened file: an initialized Firefly connection on the server of the
        /// file management connection, or the file management connection itself when there is none.
        /// </summary>
        protected IConnection GetAdditionalFilesConnection(IConnection fileManagementConnection)
        {
            if (fileManagementConnection == null)
            {
                return null;
            }
            IConnection fireflyConnection = ConnectionManager.GetAllInitializedConnections().Values.OfType<FireflyConnection>()
                .FirstOrDefault(conn => Common.ConnectionDescriptor.AreOnSameServer(conn.GetConnectionDescriptor(), fileManagementConnection.ConnectionDescriptor));
            return fireflyConnection ?? fileManagementConnection;
        }
    }
}
