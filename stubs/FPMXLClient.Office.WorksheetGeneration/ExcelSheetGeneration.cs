// Stand-in for FPMXLClient.Office.WorksheetGeneration.ExcelSheetGeneration, part of a library of the product that the repository does not hold:
// generates the collection worksheet: a sheet added to the active workbook (a new workbook when none is open) that lists
// the copies the user distributed, as the Books connection's server keeps them (LocalServer.Collection.cs): recipient,
// workbook and when the recipient saved it.
using System;
using FPMXLClient.Connection;

namespace FPMXLClient.Office.WorksheetGeneration
{
    public partial class ExcelSheetGeneration
    {
        public ExcelSheetGeneration() {  }

        public void GenerateSheet()
        {
            var copies = LocalServer.Through(ConnectionManager.BooksConnection).GetCollection();
            var application = OfficeApplicationManager.GetExcelApplication();
            var workbook = application.ActiveWorkbook ?? application.Workbooks.Add();
            var sheets = workbook.Worksheets;
            var sheet = (global::Microsoft.Office.Interop.Excel._Worksheet)sheets.Add(After: sheets[sheets.Count]);
            sheet.Name = "Collection";
            copies.Insert(0, new[] { "Recipient", "Workbook", "Saved by the recipient" });
            for (int row = 0; row < copies.Count; row++)
                for (int column = 0; column < copies[row].Length; column++)
                    sheet.get_Range(((char)('A' + column)).ToString() + (row + 1)).Value2 = copies[row][column];
        }
    }
}
