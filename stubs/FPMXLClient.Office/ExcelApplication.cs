// Stand-in for FPMXLClient.Office.ExcelApplication, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values. KeepSentValue is the submit's
// (EPMExcelSheet.send.cs): it fills the last sent values that src/'s EVSND compares with.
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

        // After a submit computed a send function's cell (EVSND, EPMSaveDataOnly), whose result is then the server's value
        // for its members: when that is the number of its amount cell (its first argument), the server holds what the cell
        // sent, the cell's last sent value, which the next submit sends only once it changes. A refused value (the cell
        // shows why) is not kept, so the next submit sends it again.
        internal void KeepSentValue(global::Microsoft.Office.Interop.Excel.Range cell)
        {
            var formula = cell.Formula as string ?? string.Empty;
            int open = formula.IndexOf('('), comma = open < 0 ? -1 : formula.IndexOf(',', open);
            var amount = comma < 0 ? null : (cell.Worksheet.Evaluate(formula.Substring(open + 1, comma - open - 1).Trim()) as global::Microsoft.Office.Interop.Excel.Range)?.Value2;
            object result = cell.Value2;
            if (IsNumber(amount) && IsNumber(result) && Convert.ToDecimal(amount) == Convert.ToDecimal(result))
                EvsndValuesDictionary[GetUniqueCellLocation(cell)] = Convert.ToDecimal(amount);
        }

        private static bool IsNumber(object value) => value is double || value is decimal || value is int;
    }
}
