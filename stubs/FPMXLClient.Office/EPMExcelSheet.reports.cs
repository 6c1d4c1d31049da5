// Stand-in for FPMXLClient.Office.EPMExcelSheet (the product's Office library, not in the repository): the sheet's reports
// as its report manager keeps them, the report and tuple at a cell, and whether the sheet takes reports (a worksheet
// that is not a formatting sheet, in a workbook that is not offline).
using FPMXLClient.ReportManagement;

namespace FPMXLClient.Office
{
    public partial class EPMExcelSheet
    {
        public bool HasReports() => _sheet != null && EPMExcelReportManagerRepository.GetReportManager(_sheet).GetReportsCount() > 0;

        public bool IsCompatibleSheet() => _sheet != null && !FormattingSheet.IsAFormattingSheet(_sheet);

        public bool IsOnline() => _sheet != null && !EPMExcelWorkBookManager.WorkbookIsOffline(_sheet.Parent as global::Microsoft.Office.Interop.Excel._Workbook);

        public override dynamic GetReportAndTuple(global::Microsoft.Office.Interop.Excel.Range range, out IReport activeReport, out global::FPMXLClient.Common.EpmTuple activeTuple, out global::FPMXLClient.Connection.IConnection connection)
        {
            activeReport = null;
            activeTuple = null;
            connection = null;
            var manager = _sheet == null ? null : EPMExcelReportManagerRepository.GetReportManager(_sheet) as global::FPMXLClient.Common.EPMExcelReportManager;
            if (manager == null || !manager.GetReportAndTuple(range, out activeReport, out activeTuple))
                return false;
            var descriptor = (activeReport as IDynamicReport)?.ConnectionDescriptor;
            if (descriptor != null && global::FPMXLClient.Connection.ConnectionManager.IsConnectionOpened(descriptor))
                connection = global::FPMXLClient.Connection.ConnectionManager.GetConnection(descriptor);
            return true;
        }

        public void GetActiveCellReportAndTuple(out IReport report, out global::FPMXLClient.Common.EpmTuple activeCell, out global::FPMXLClient.Connection.IConnection connection) =>
            GetReportAndTuple(_sheet?.Application?.ActiveCell, out report, out activeCell, out connection);
    }
}
