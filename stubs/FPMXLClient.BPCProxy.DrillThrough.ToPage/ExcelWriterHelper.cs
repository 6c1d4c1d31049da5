// Stand-in for FPMXLClient.BPCProxy.DrillThrough.ToPage.ExcelWriterHelper, part of a library of the product that the repository
// does not hold: writes the page of a drill-through to table on a new worksheet of the active workbook of the host.
// The values are written; the formatting calls (header style, borders, column widths) have nothing to set on the
// in-memory sheets of the host stand-in and change nothing.
using System;
using Xl = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.BPCProxy.DrillThrough.ToPage
{
    public partial class ExcelWriterHelper
    {
        private readonly Xl._Application _application = global::FPMXLClient.Office.OfficeApplicationManager.TryGetExcelApplication();
        private Xl.Worksheet _sheet;

        public void blockScreen()
        {
            if (_application != null)
            {
                _application.ScreenUpdating = false;
            }
        }

        public void unblockScreen()
        {
            if (_application != null)
            {
                _application.ScreenUpdating = true;
            }
        }

        public void CreateNewWorksheet()
        {
            if (_application == null)
            {
                return;
            }
            Xl.Workbook workbook = _application.ActiveWorkbook ?? _application.Workbooks.Add();
            _sheet = workbook.Worksheets.Add() as Xl.Worksheet;
        }

        public void createHeaders(int row, int column, string title, int columnCount, bool bold, System.Drawing.Color foreColor, System.Drawing.Color backColor, int fontSize)
        {
            if (_sheet != null)
            {
                _sheet.get_Range(Address(row, column)).Value2 = title;
            }
        }

        public void fillCells(int row, int column, int rowCount, int columnCount, object[,] values)
        {
            if (_sheet != null && rowCount > 0 && columnCount > 0)
            {
                _sheet.get_Range(Address(row, column), Address(row + rowCount - 1, column + columnCount - 1)).Value2 = values;
            }
        }

        public void AddHeaderStyle(int row, int column, int columnCount) { }

        public void AddBorders(int row, int column, int rowCount, int columnCount) { }

        public void AutoFitColumns(int firstColumn, int lastColumn) { }

        private static string Address(int row, int column)
        {
            string letters = string.Empty;
            for (int c = column; c > 0; c = (c - 1) / 26)
            {
                letters = (char)('A' + (c - 1) % 26) + letters;
            }
            return letters + row;
        }
    }
}
