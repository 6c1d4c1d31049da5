// Stand-in for FPMXLClient.Office.ExcelApplication, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office
{
    public partial class ExcelApplication
    {
        // The values the send functions (EVSND) sent, by the location of their cell.
        public dynamic EvsndValuesDictionary { get; set; } = new System.Collections.Generic.Dictionary<global::FPMXLClient.Common.StringComposition, decimal>();
        // A cell's location in the application: its sheet, its address and its workbook's full name; given as a text, the
        // text in place of the sheet and the address.
        public global::FPMXLClient.Common.StringComposition GetCellUniqueLocation(string cellCallerStrComplete, string name) => new global::FPMXLClient.Common.StringComposition(cellCallerStrComplete, null, name);
        public dynamic GetUniqueCellLocation(global::Microsoft.Office.Interop.Excel.Range cell) =>
            cell == null ? null : new global::FPMXLClient.Common.StringComposition(cell.Worksheet.Name, cell.get_Address(true, true, global::Microsoft.Office.Interop.Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing), ((global::Microsoft.Office.Interop.Excel._Workbook)cell.Worksheet.Parent).FullName);
        // The context members that the workbook and its sheets locked are let go, for each open connection (the workbook
        // activated next locks its own again).
        public void WorkbookDeactivate(global::Microsoft.Office.Interop.Excel._Workbook workbook) => ReleaseContextLocks();
    }
}
