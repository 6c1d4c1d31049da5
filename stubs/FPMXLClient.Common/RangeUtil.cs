// Stand-in for FPMXLClient.Common.RangeUtil, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class RangeUtil
    {
        // Gives the cells a drop-down of the values (a list validation in place of the one they had).
        public static void BuildRangeValidationList(global::Microsoft.Office.Interop.Excel.Range rg, string content)
        {
            rg.Validation.Delete();
            rg.Validation.Add(global::Microsoft.Office.Interop.Excel.XlDVType.xlValidateList, Formula1: content);
        }
        // As above; with a source range (which the caller fills with the values), the list refers to its cells, as it is not cut at 255 characters.
        public static void BuildRangeValidationList(global::Microsoft.Office.Interop.Excel.Range myRange, string listValues, global::Microsoft.Office.Interop.Excel.Range rangeSource) =>
            BuildRangeValidationList(myRange, rangeSource == null ? listValues : "=" + (rangeSource.Worksheet == myRange.Worksheet ? "" : "'" + rangeSource.Worksheet.Name.Replace("'", "''") + "'!") + GetAddress(rangeSource));
        public static global::Microsoft.Office.Interop.Excel.Range FilterRange(global::Microsoft.Office.Interop.Excel.Range target, bool arg1, bool arg2) => default;
        // The A1 address of a range as Excel writes it (absolute: $B$2); none for no range.
        public static string GetAddress(global::Microsoft.Office.Interop.Excel.Range caller) => caller?.get_Address(Type.Missing, Type.Missing, global::Microsoft.Office.Interop.Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing);
        // The list separator of the user's culture, as Excel's regional settings give it.
        public static string GetListSeparator() => System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
        // The A1 address of a cell (row, column) or of an area (first row, first column, last row, last column).
        public static string GetRangeDesc(object arg0, object arg1) => ColumnLetters(System.Convert.ToInt32(arg1)) + System.Convert.ToInt32(arg0);
        // The A1 address of a cell, with '$' before its row and its column where they are absolute.
        public static string GetRangeDesc(int row, int column, bool absoluteRow, bool absoluteColumn) => (absoluteColumn ? "$" : string.Empty) + ColumnLetters(column) + (absoluteRow ? "$" : string.Empty) + row;
        public static string GetRangeDesc(int firstRow, int column, object lastRow, object column2) => GetRangeDesc(firstRow, column) + ":" + GetRangeDesc(lastRow, column2);
        private static string ColumnLetters(int column) { string letters = string.Empty; for (int c = column; c > 0; c = (c - 1) / 26) letters = (char)('A' + (c - 1) % 26) + letters; return letters; }
        // The defined names (of the workbook, or of the sheet) whose range on the sheet holds a cell of the target, ", " between them; empty when none does.
        public static string GetRangeNameDesc(global::Microsoft.Office.Interop.Excel._Worksheet worksheet, global::Microsoft.Office.Interop.Excel.Range target)
        {
            var names = new System.Collections.Generic.List<string>();
            foreach (global::Microsoft.Office.Interop.Excel.Name name in worksheet.Names)
            {
                global::Microsoft.Office.Interop.Excel.Range range;
                try { range = name.RefersToRange; }
                catch (System.Runtime.InteropServices.COMException) { continue; } // a name of a value or a formula, not of cells
                if (range.Worksheet == worksheet && worksheet.Application.Intersect(range, target) != null)
                    names.Add(name.Name);
            }
            return string.Join(", ", names);
        }
    }
}
