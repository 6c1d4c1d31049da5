// Stand-in for FPMXLClient.Office.EPMExcelSheet (the product's Office library, not in the repository): the data a submit
// of the sheet collects (each input cell of its reports whose value differs from the one the server gave it, with its
// tuple; DynamicReport.data.cs; every input cell, changed or not, for a submit without the data-cache check), leaving out
// the read-only cells (those on a report's read-only members, and the ranges that the sheet's EPMReadOnlyData formulas,
// computed first, hand over), and what the reports keep once it was sent. A sheet of a
// workbook put offline sends nothing until it is online again. The cells of a report whose connection is not open are
// collected too: their write (DataToSubmit.SubmitData, through the connection) refuses them.
using System.Linq;
using FPMXLClient.ReportManagement;

namespace FPMXLClient.Office
{
    public partial class EPMExcelSheet
    {
        public void GetAllDataToSubmit(global::FPMXLClient.Common.DataToSubmit dataToSubmit, bool refresh)
        {
            if (_sheet == null || !IsOnline())
                return;
            var manager = EPMExcelReportManagerRepository.GetReportManager(_sheet) as global::FPMXLClient.Common.EPMExcelReportManager;
            manager?.ClearReadOnlyRanges();
            CalculateFunctions("=EPMReadOnlyData(");
            foreach (var report in EPMExcelReportManagerRepository.GetReportManager(_sheet).GetAllConnectedReports().OfType<DynamicReport>())
            {
                if (report.ConnectionDescriptor == null)
                    continue;
                for (int row = 0; row < report.DataRowCount; row++)
                    for (int column = 0; column < report.DataColumnCount; column++)
                        if (report.IsInputDataCell(row, column) && (!dataToSubmit.CheckDataCache || report.IsChangedDataCell(_sheet, row, column))
                            && report.ReadOnlyDataFilteringInfo?.IsReadOnly(report.DataTuple(row, column)) != true
                            && manager?.IsInReadOnlyRange(report.ReportIdent, report.DataCell(_sheet, row, column)) != true)
                        {
                            var cell = report.DataCell(_sheet, row, column);
                            dataToSubmit.Add(new global::FPMXLClient.Common.DataToSubmit.Entry
                            {
                                Report = report, Row = row, Column = column, Tuple = report.DataTuple(row, column), Value = cell.Value2, Address = cell.Address,
                            });
                        }
            }
        }

        public void GetAllDataToSubmit(global::FPMXLClient.Common.DataToSubmit dataToSubmit, bool arg1, bool arg2, bool arg3) => GetAllDataToSubmit(dataToSubmit, arg1);

        // The values sent are now the server's: the reports no longer take them for changes.
        public void UpdateReportsDataCache(global::FPMXLClient.Common.DataToSubmit dataToSubmit)
        {
            foreach (var entry in dataToSubmit.Entries)
                if (DynamicReport.TryReadNumber(entry.Value, out var number))
                    entry.Report.KeepDataValue(entry.Row, entry.Column, number);
        }
    }
}
