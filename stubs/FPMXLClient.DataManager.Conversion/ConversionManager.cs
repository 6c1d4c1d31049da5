// Stand-in for FPMXLClient.DataManager.Conversion.ConversionManager, part of a library of the product that the repository does not hold.
// A conversion workbook is valid when its first sheet has the EXTERNAL and INTERNAL columns and every row below gives both;
// it is known by its name.
using System;
using System.Linq;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.DataManager.Conversion
{
    public partial class ConversionManager
    {
        public static void newConversionSheet(object dimensionName, Excel._Application application) { }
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
