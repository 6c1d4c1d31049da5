// Stand-in for FPMXLClient.Custom_Actions.BPC.ExcelReportCleaner, part of a library of the product that the repository does not hold.
// Clears a report's place on its sheet: every cell that the report of that id covers there now (its member cells and its
// data cells), so that another version of it (an undo) is laid out on clean cells.
using System;
using FPMXLClient.ReportManagement;

namespace FPMXLClient.Custom_Actions.BPC
{
    public partial class ExcelReportCleaner
    {
        private readonly global::Microsoft.Office.Interop.Excel.Worksheet _sheet;

        public ExcelReportCleaner(global::Microsoft.Office.Interop.Excel.Worksheet reportWorkSheet) { _sheet = reportWorkSheet; }

        public void SmartClearForReportDeletion(IDynamicReport report, bool arg1, object arg2)
        {
            if (_sheet == null || report == null)
                return;
            var onSheet = global::FPMXLClient.Office.EPMExcelReportManagerRepository.GetReportManager(_sheet)?.GetDynamicReport(report.ReportIdent) as DynamicReport
                ?? report as DynamicReport;
            onSheet?.ClearCells(_sheet);
            onSheet?.ClearData(_sheet);
        }
    }
}
