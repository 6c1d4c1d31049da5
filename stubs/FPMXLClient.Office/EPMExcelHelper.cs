// Stand-in for FPMXLClient.Office.EPMExcelHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office
{
    public partial class EPMExcelHelper
    {
        public static bool CellContainsAnOverrideReportFormulaOrCopyRange(string formula) => default;
        public static void CreateEPMCellStyle(string arg0, global::Microsoft.Office.Interop.Excel._Workbook arg1) { }
        public static System.Collections.Generic.HashSet<global::FPMXLClient.OlapUtilities.Member> GetMembers(global::FPMXLClient.ReportManagement.IDynamicReport report, global::Microsoft.Office.Interop.Excel.Range activeCell) => default;
        public static dynamic GetReportAreaWithoutSharedAxis(object report) => default;
        public static dynamic GetRowRight(object rowHeaderOwner) => default;
        public static void SelectRangeFromSingleCell(object dataTopLeft, object worksheet) { }
        public static void SetUnrecognizedStyle(global::Microsoft.Office.Interop.Excel.Range rangeToTest, bool arg1) { }
        /// <summary>Whether no cell of the sheet holds a value or a formula.</summary>
        public static bool WorksheetIsEmpty(object sheet)
        {
            foreach (global::Microsoft.Office.Interop.Excel.Range cell in ((global::Microsoft.Office.Interop.Excel._Worksheet)sheet).UsedRange)
                if (!string.IsNullOrEmpty(Convert.ToString(cell.Formula)))
                    return false;
            return true;
        }
    }
}
