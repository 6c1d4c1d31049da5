// Stand-in for FPMXLClient.ReportManagement.BookStructureManager, part of a library of the product that the repository does not hold:
// the structure of a publication, from its template or read from the cells of its workbook's first sheet.
using System;
using System.Linq;
using Xl = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.ReportManagement
{
    public partial class BookStructureManager
    {
        public static global::FPMXLClient.Books.BookStructure CreateBookStructure(global::FPMXLClient.UILayer.Collection.Forms.PublicationType publicationType, string localPath, Xl.Workbook wkBook, bool arg3)
        {
            var sheet = (Xl.Worksheet)wkBook.Worksheets[1];
            Func<int, int, string> cell = (row, column) => Convert.ToString(sheet.get_Range(((char)('A' + column - 1)).ToString() + row).Value2) ?? string.Empty;
            var template = new global::FPMXLClient.UILayer.Publication.Classes.BookTemplate { IsDistributionList = publicationType == global::FPMXLClient.UILayer.Collection.Forms.PublicationType.DistributionList };
            int columns = Enumerable.Range(1, 26).TakeWhile(c => cell(1, c).Length > 0).Count();
            for (int row = 1; cell(row, 1).Length > 0; row++)
                template.Rows.Add(Enumerable.Range(1, Math.Max(columns, 2)).Select(c => cell(row, c)).ToArray());
            return GetBookStructure(template, arg3);
        }

        public static global::FPMXLClient.Books.BookStructure GetBookStructure(object bookTemplate, bool arg1)
        {
            var template = (global::FPMXLClient.UILayer.Publication.Classes.BookTemplate)bookTemplate;
            return new global::FPMXLClient.Books.BookStructure { Name = template.Name ?? "Distribution list", Template = template };
        }
    }
}
