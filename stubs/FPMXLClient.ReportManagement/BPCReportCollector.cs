// Stand-in for FPMXLClient.ReportManagement.BPCReportCollector, part of a library of the product that the repository does not hold:
// the collector of the EVDRE reports of the workbooks of a folder of the server's report library (sub-module Reports of the
// folder path's team). It downloads each workbook of the folder to the local temporary folder and collects it as the local
// folder's collector does; a folder the server does not hold, or one with no EVDRE report, is refused.
using System;
using System.IO;
using System.Linq;
using FPMXLClient.Connection;

namespace FPMXLClient.ReportManagement
{
    public partial class BPCReportCollector
    {
        private readonly object _migrationConnection;

        public BPCReportCollector(object migrationConnection) { _migrationConnection = migrationConnection; }

        public void MigrateReports(global::FPMXLClient.Connection.BPC10FolderPath bpcFolder, object doCopy, object migrationConnection, global::FPMXLClient.Migration.MigrationLogger arg3)
        {
            var connection = migrationConnection ?? _migrationConnection;
            var server = LocalServer.Through(connection);
            string subModule = bpcFolder.SubModule.ToString(), folder = bpcFolder.SubFolder ?? string.Empty, origin = bpcFolder.UIPath;
            if (!server.GetFolders(subModule, bpcFolder.TeamId).Contains(folder, StringComparer.OrdinalIgnoreCase))
                throw new ReportExecutionFailedException("The server has no folder " + origin + ".") { ReportName = origin };
            string local = Path.Combine(global::FPMXLClient.Office.FilesManagementHelper.LocalTempRootPath, "Report collector", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(local);
            int collected = 0;
            foreach (var file in server.GetFiles(subModule, bpcFolder.TeamId, folder).Where(f => LocalReportCollector.IsWorkbook(f.Value)))
            {
                string path = Path.Combine(local, file.Value);
                File.WriteAllBytes(path, server.ReadFile(file.Key, subModule, bpcFolder.TeamId, folder, file.Value));
                collected += LocalReportCollector.CollectWorkbook(path, origin + "/" + file.Value, doCopy, connection);
            }
            LocalReportCollector.NothingCollected(collected, origin);
        }
    }
}
