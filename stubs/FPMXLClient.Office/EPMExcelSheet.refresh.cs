// Stand-in for FPMXLClient.Office.EPMExcelSheet, part of a library of the product that the repository does not hold.
// This part refreshes the selected data: each data cell of the selection that lies on a report of the sheet takes the
// value the server keeps for its tuple (see DynamicReport.drivers.cs).
using System.Linq;

namespace FPMXLClient.Office
{
    public partial class EPMExcelSheet
    {
        public void RefreshActiveRange()
        {
            var selection = _sheet?.Application?.Selection as global::Microsoft.Office.Interop.Excel.Range;
            if (selection == null || !ReferenceEquals(selection.Worksheet, _sheet))
                return;
            foreach (var report in EPMExcelReportManagerRepository.GetReportManager(_sheet).ConnectedReports.OfType<global::FPMXLClient.ReportManagement.DynamicReport>())
                report.RefreshData(selection);
        }
    }
}
