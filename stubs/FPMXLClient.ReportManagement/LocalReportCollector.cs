// Stand-in for FPMXLClient.ReportManagement.LocalReportCollector, part of a library of the product that the repository does not hold:
// the collector of the EVDRE reports of the workbooks of a local folder. It opens each workbook of the folder in Excel,
// collects the EVDRE reports of its sheets (an EVDRE report is a cell with an =EVDRE(...) formula) and logs each one with
// the connection it migrates to, as ActiveCollector does for the active workbook, then closes the workbook again. A folder
// that is not there, or that holds no EVDRE report, is refused (ReportExecutionFailedException), so that no success is told.
using System;
using System.IO;
using System.Linq;
using FPMXLClient.Connection;
using FPMXLClient.EvdreManagement;
using FPMXLClient.Logging;
using XL = global::Microsoft.Office.Interop.Excel;

namespace FPMXLClient.ReportManagement
{
    public partial class LocalReportCollector
    {
        private readonly object _migrationConnection;

        public LocalReportCollector(object migrationConnection) { _migrationConnection = migrationConnection; }

        public void MigrateReports(object localFolderRequested, object doCopy, object migrationConnection, global::FPMXLClient.Migration.MigrationLogger arg3)
        {
            string folder = Convert.ToString(localFolderRequested);
            if (!Directory.Exists(folder))
                throw new ReportExecutionFailedException("There is no folder " + folder + ".") { ReportName = folder };
            int collected = Directory.GetFiles(folder).Where(IsWorkbook).OrderBy(f => f, StringComparer.OrdinalIgnoreCase)
                .Sum(file => CollectWorkbook(file, file, doCopy, migrationConnection ?? _migrationConnection));
            NothingCollected(collected, folder);
        }

        internal static bool IsWorkbook(string file) =>
            new[] { ".xlsx", ".xlsm", ".xls" }.Contains(Path.GetExtension(file), StringComparer.OrdinalIgnoreCase) && !Path.GetFileName(file).StartsWith("~$");

        internal static void NothingCollected(int collected, string origin)
        {
            if (collected == 0)
                throw new ReportExecutionFailedException("No EVDRE report in " + origin + ".") { ReportName = origin };
        }

        // Opens the workbook (unless it is open already), logs each EVDRE report of its sheets, closes it and gives the active
        // workbook back; answers how many reports it collected.
        internal static int CollectWorkbook(string file, string origin, object doCopy, object migrationConnection)
        {
            var app = global::FPMXLClient.Office.OfficeApplicationManager.GetExcelApplication();
            var active = app.ActiveWorkbook;
            string full = Path.GetFullPath(file);
            bool wasOpen = app.Workbooks.Cast<XL._Workbook>().Any(b => string.Equals(b.FullName, full, StringComparison.OrdinalIgnoreCase));
            var book = app.Workbooks.Open(full, ReadOnly: true);
            try
            {
                int collected = 0;
                foreach (var sheet in book.Worksheets.OfType<XL.Worksheet>())
                    foreach (var report in EvdreManagerRepository.GetEvdreManager(sheet).GetEvdreReport())
                    {
                        var cell = (XL.Range)report.LocationRange;
                        LogTraceHelper.Info(LoggingCategory.AnalyzerOne, string.Format("EVDRE report collected{0}: {1} {2}!{3} {4} (connection {5})",
                            Convert.ToBoolean(doCopy) ? " (copy)" : string.Empty, origin, sheet.Name, cell.get_Address(false, false), cell.Formula,
                            (migrationConnection as IConnection)?.GetConnectionNameForActiveApplication()));
                        collected++;
                    }
                return collected;
            }
            finally
            {
                if (!wasOpen)
                    book.Close(false);
                (active as XL._Workbook)?.Activate();
            }
        }
    }
}
