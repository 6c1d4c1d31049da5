// Stand-in for FPMXLClient.ReportManagement.LocalReportCollector, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class LocalReportCollector
    {
        public LocalReportCollector(object migrationConnection) {  }
        public void MigrateReports(object localFolderRequested, object doCopy, object migrationConnection, global::FPMXLClient.Migration.MigrationLogger arg3) { }
    }
}
