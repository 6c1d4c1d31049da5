/*
 * Builds a FilesBusinessContext on the files-management connection from ConnectionManager; each
 * read of Instance constructs a new context instead of reusing one.
 */
using FPMXLClient.ReportManagement;
namespace FPMXLClient
{
    public class FilesManagementBusinessContext : FPMXLClient.XLServices.Files.FilesBusinessContext
    {
        public FilesManagementBusinessContext() : base(FPMXLClient.Connection.ConnectionManager.FilesManagementConnection)
        {
        }

        public static FilesManagementBusinessContext Instance
        {
            get { return new FilesManagementBusinessContext(); }
        }
    }
}
