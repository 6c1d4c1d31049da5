// Stand-in for FPMXLClient.Connection.BPC10Connection, part of a library of the product that the repository does not hold.
// This part answers the full path of a folder of a model's documents, as the server (LocalServer.Folders.cs) names it.
using FPMXLClient.Common;

namespace FPMXLClient.Connection
{
    public partial class BPC10Connection
    {
        public string GetFullPath(BPC10FolderPath folderPath, BPC10Application application) =>
            folderPath == null ? null : LocalServer.Through(this).GetFolderPath(application?.ApplicationName, folderPath.Module.ToString(), folderPath.SubModule.ToString(), folderPath.TeamId, folderPath.SubFolder);
    }
}
