// Stand-in for FPMXLClient.ReportManagement.BPCReportCollector, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class BPCReportCollector
    {
        public BPCReportCollector(object migrationConnection) {  }
        public void MigrateReports(global::FPMXLClient.Connection.BPC10FolderPath bpcFolder, object doCopy, object migrationConnection, global::FPMXLClient.Migration.MigrationLogger arg3) { }
    }
}
