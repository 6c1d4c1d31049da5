// Stand-in for FPMXLClient.Common.ActiveCollector, part of a library of the product that the repository does not hold: the
// collector of the EVDRE reports of the active worksheet or workbook (an EVDRE report is a cell with an =EVDRE(...)
// formula, EvdreManagerRepository). It collects them and logs each one with the connection it migrates to; the
// conversion of an EVDRE report into a report of the add-in is the migration library's, not held here.
using System;
using System.Linq;
using FPMXLClient.EvdreManagement;
using FPMXLClient.Logging;
using XL = global::Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Common
{
    public partial class ActiveCollector
    {
        public ActiveCollector() {  }

        public void MigrateActiveWorkbook(object migrationConnection)
        {
            var book = global::FPMXLClient.Office.OfficeApplicationManager.GetExcelActiveWorkbook() as XL._Workbook;
            foreach (var sheet in book?.Worksheets.OfType<XL.Worksheet>() ?? Enumerable.Empty<XL.Worksheet>())
                Collect(sheet, migrationConnection);
        }

        public void MigrateActiveWorksheet(object migrationConnection) =>
            Collect(global::FPMXLClient.Office.OfficeApplicationManager.GetExcelActiveWorkbook()?.ActiveSheet as XL.Worksheet, migrationConnection);

        private void Collect(XL.Worksheet sheet, object migrationConnection)
        {
            var manager = EvdreManagerRepository.GetEvdreManager(sheet);
            foreach (var report in manager?.GetEvdreReport() ?? new System.Collections.Generic.List<global::FPMXLClient.ReportManagement.EvdreReport>())
            {
                var cell = (XL.Range)report.LocationRange;
                LogTraceHelper.Info(LoggingCategory.AnalyzerOne, string.Format("EVDRE report collected: {0}!{1} {2} (connection {3})",
                    sheet.Name, cell.get_Address(false, false), cell.Formula, (migrationConnection as global::FPMXLClient.Connection.IConnection)?.GetConnectionNameForActiveApplication()));
            }
        }
    }
}
