// Stand-in for FPMXLClient.ReportManagement.BookStructureManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class BookStructureManager
    {
        public static global::FPMXLClient.Books.BookStructure CreateBookStructure(global::FPMXLClient.UILayer.Collection.Forms.PublicationType publicationType, string localPath, global::Microsoft.Office.Interop.Excel.Workbook wkBook, bool arg3) => default;
        public static dynamic GetBookStructure(object bookTemplate, bool arg1) => default;
    }
}
