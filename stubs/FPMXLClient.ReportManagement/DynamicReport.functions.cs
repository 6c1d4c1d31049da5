// Stand-in for FPMXLClient.ReportManagement.DynamicReport (the product's report library, not in the repository): the
// refresh of some data cells (the selected data, the cells driven by an EPMDriverBasedRefresh): each data cell of the
// range takes the server's value for its tuple; a cell whose input is not yet submitted keeps it, as the server
// calculates with it. A layout copies the ranges of the sheet's =EPMCopyRange requests that name the report along its
// rows (or columns).
using System.Linq;
using FPMXLClient.Books.Managers;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.ReportManagement
{
    public partial class DynamicReport
    {
        private void CopyRanges(Excel._Worksheet sheet) => Write(sheet, () =>
        {
            foreach (var fill in Requests<EPMXLAutoFill>((object)SheetReport.EPMAutoFillsStatic, f => f.ReportList).Where(f => f.SourceRange != null && ReferenceEquals(f.SourceRange.Worksheet, sheet)))
                fill.CopyAlong(fill.IsDown ? DownAxis.Top : AcrossAxis.Left, fill.IsDown ? DownAxis.Top + DataRowCount - 1 : AcrossAxis.Left + DataColumnCount - 1);
        });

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
