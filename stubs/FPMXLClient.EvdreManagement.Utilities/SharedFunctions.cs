// Stand-in for FPMXLClient.EvdreManagement.Utilities.SharedFunctions, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.EvdreManagement.Utilities
{
    public partial class SharedFunctions
    {
        public static global::Microsoft.Office.Interop.Excel.Range GetRange(global::Microsoft.Office.Interop.Excel.Worksheet sheet, int row, int arg2, int arg3, int arg4) => default;
        public static void HideEmptyResultsForAllReportsOnSheet(global::Microsoft.Office.Interop.Excel.Worksheet sheet, bool arg1) { }
        public static void InsertRange(global::Microsoft.Office.Interop.Excel.Range oRange, global::Microsoft.Office.Interop.Excel.XlInsertShiftDirection xlShiftDown) { }
        public static bool IsAxisRangeMinimalSize(global::Microsoft.Office.Interop.Excel.Range targetRange, bool arg1) => default;
    }
}
