// Stand-in for FPMXLClient.ReportManagement.DocumentOptionsRepository, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class DocumentOptionsRepository
    {
        public static void CloseBook(global::Microsoft.Office.Interop.Excel._Workbook workbook) { }
        public static dynamic GetExistingSheetOptionsOrNull(object currentWorksheet) => default;
        public static dynamic GetSheetOptions(object arg0) => default;
    }
}
