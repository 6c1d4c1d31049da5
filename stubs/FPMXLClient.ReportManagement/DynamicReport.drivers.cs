// Stand-in for FPMXLClient.ReportManagement.DynamicReport (the product's report library, not in the repository): the
// refresh of some data cells (the selected data, the cells driven by an EPMDriverBasedRefresh). Each data cell of the
// range takes the server's value for its tuple; a cell whose input is not yet submitted keeps it, as the server
// calculates with it.
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.ReportManagement
{
    public partial class DynamicReport
    {
        internal void RefreshData(Excel.Range range)
        {
            var sheet = Sheet;
            if (sheet == null || ConnectionDescriptor == null || !IsOnSheet(range))
                return;
            Write(sheet, () =>
            {
                foreach (Excel.Range cell in range.Cells)
                {
                    int row = cell.Row - DownAxis.Top, column = cell.Column - AcrossAxis.Left;
                    if (row < 0 || column < 0 || row >= DataRowCount || column >= DataColumnCount || IsChangedDataCell(sheet, row, column))
                        continue;
                    var number = ServerValue(row, column);
                    cell.Value2 = number;
                    KeepDataValue(row, column, number);
                }
            });
        }
    }
}
