// Stand-in for FPMXLClient.Common.RangeUtil, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class RangeUtil
    {
        public static void BuildRangeValidationList(global::Microsoft.Office.Interop.Excel.Range rg, string content) { }
        public static void BuildRangeValidationList(global::Microsoft.Office.Interop.Excel.Range myRange, string listValues, global::Microsoft.Office.Interop.Excel.Range rangeSource) { }
        public static global::Microsoft.Office.Interop.Excel.Range FilterRange(global::Microsoft.Office.Interop.Excel.Range target, bool arg1, bool arg2) => default;
        public static string GetAddress(global::Microsoft.Office.Interop.Excel.Range caller) => default;
        public static string GetListSeparator() => default;
        public static string GetRangeDesc(object arg0, object arg1) => default;
        public static string GetRangeDesc(int firstRow, int column, object lastRow, object column2) => default;
        public static string GetRangeNameDesc(global::Microsoft.Office.Interop.Excel._Worksheet worksheet, global::Microsoft.Office.Interop.Excel.Range target) => default;
    }
}
