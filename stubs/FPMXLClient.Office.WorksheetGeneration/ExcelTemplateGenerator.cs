// Stand-in for FPMXLClient.Office.WorksheetGeneration.ExcelTemplateGenerator, part of a library of the product that the repository does not hold:
// writes a publication's template into the first sheet of a new workbook, a row of cells a row of the template.
using System;

namespace FPMXLClient.Office.WorksheetGeneration
{
    public partial class ExcelTemplateGenerator
    {
        public ExcelTemplateGenerator() {  }

        public IOfficeFile ExcelTemplateGeneration(global::FPMXLClient.Books.BookStructure bookStructure, object publicationType)
        {
            var workbook = OfficeApplicationManager.GetExcelApplication().Workbooks.Add();
            var sheet = (global::Microsoft.Office.Interop.Excel.Worksheet)workbook.Worksheets[1];
            var rows = bookStructure.Template.Rows;
            for (int row = 0; row < rows.Count; row++)
                for (int column = 0; column < rows[row].Length; column++)
                    sheet.get_Range(((char)('A' + column)).ToString() + (row + 1)).Value2 = rows[row][column];
            return new ExcelOfficeFile(workbook);
        }
    }
}
