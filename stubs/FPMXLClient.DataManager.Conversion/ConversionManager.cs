// Stand-in for FPMXLClient.DataManager.Conversion.ConversionManager, part of a library of the product that the repository does not hold.
// A conversion workbook is valid when its first sheet has the EXTERNAL and INTERNAL columns and every row below gives both;
// it is known by its name. A new conversion sheet is a sheet of the active workbook named for a dimension, with the header
// row of the blank conversion file the server keeps.
using System;
using System.Linq;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.DataManager.Conversion
{
    public partial class ConversionManager
    {
        public static void newConversionSheet(object dimensionName, Excel._Application application)
        {
            var workbook = application.ActiveWorkbook;
            var sheets = workbook.Worksheets;
            var sheet = (Excel._Worksheet)sheets.Add(After: sheets[sheets.Count]);
            sheet.Name = Convert.ToString(dimensionName);
            var blank = new global::FPMXLClient.Common.BPC10FilePath(string.Empty, global::FPMXLClient.Common.BPC10Module.DataManager, global::FPMXLClient.Common.BPC10SubModule.None, string.Empty, DataManagerHelper.NewConversionFileName);
            using (var content = new System.IO.MemoryStream(global::FPMXLClient.DataManager.Business.DataManagerFilesBusinessContext.Instance.GetFile(blank, null).FilesBytes))
            using (var blankWorkbook = new ClosedXML.Excel.XLWorkbook(content))
                foreach (var cell in blankWorkbook.Worksheets.First().Row(1).CellsUsed())
                    sheet.get_Range(cell.Address.ToString()).Value2 = cell.GetString();
        }
        public static bool ValidateFormat(Excel._Workbook wb, out string uniqueId)
        {
            uniqueId = System.IO.Path.GetFileNameWithoutExtension(wb.Name);
            var sheet = wb.Worksheets.Cast<object>().First() as Excel._Worksheet;
            int rows = sheet.UsedRange.Row + sheet.UsedRange.Rows.Count - 1;
            return DataManagerHelper.IsConversionWorkbook(wb) && Enumerable.Range(2, Math.Max(0, rows - 1))
                .All(r => !string.IsNullOrWhiteSpace(Convert.ToString(sheet.get_Range("A" + r).Value2)) && !string.IsNullOrWhiteSpace(Convert.ToString(sheet.get_Range("B" + r).Value2)));
        }
    }
}
