// Stand-in for FPMXLClient.Office.ExcelApplication, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office
{
    public partial class ExcelApplication
    {
        public dynamic EvsndValuesDictionary { get; set; }
        public global::FPMXLClient.Common.StringComposition GetCellUniqueLocation(string cellCallerStrComplete, string name) => default;
        public dynamic GetUniqueCellLocation(global::Microsoft.Office.Interop.Excel.Range cell) => default;
        public void WorkbookDeactivate(global::Microsoft.Office.Interop.Excel._Workbook workbook) { }
    }
}
