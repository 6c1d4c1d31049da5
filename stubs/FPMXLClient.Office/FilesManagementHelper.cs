// Stand-in for FPMXLClient.Office.FilesManagementHelper, part of a library of the product that the repository does not hold:
// the local folders of the files management: the user's own files (LocalRootPath), the copies of the server's files
// (LocalAppInfoRootPath, by environment and model) and the temporary downloads (LocalTempRootPath); each can be set.
using System;
using System.IO;

namespace FPMXLClient.Office
{
    public partial class FilesManagementHelper
    {
        private static string _localRootPath, _localAppInfoRootPath, _localTempRootPath;
        private static string Base => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "FPMXLClient");

        public static string GetLocalAppInfoRootPath(global::FPMXLClient.Connection.IConnection currConnection, global::FPMXLClient.OlapUtilities.OlapApplication olapApplication) =>
            Path.Combine(LocalAppInfoRootPath, (currConnection?.GetAppSetName() as string) ?? string.Empty, olapApplication?.ApplicationName ?? string.Empty);
        // The local folder of a sub-module (Reports, InputSchedules, ...).
        public static string GetPathName(object subModule, object application) => subModule?.ToString() ?? string.Empty;
        public static string LocalAppInfoRootPath { get => _localAppInfoRootPath ?? Path.Combine(Base, "Server"); set => _localAppInfoRootPath = value; }
        public static string LocalRootPath { get => _localRootPath ?? Path.Combine(Base, "My"); set => _localRootPath = value; }
        public static string LocalTempRootPath { get => _localTempRootPath ?? Path.Combine(Path.GetTempPath(), "FPMXLClient-" + Environment.UserName); set => _localTempRootPath = value; }
    }
}
