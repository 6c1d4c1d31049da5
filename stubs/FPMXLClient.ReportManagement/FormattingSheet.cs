// Stand-in for FPMXLClient.ReportManagement.FormattingSheet, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values. A formatting sheet is a
// worksheet that GenerateFormattingSheet added to a workbook (known while the worksheet lives); it holds no rule yet.
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Xl = global::Microsoft.Office.Interop.Excel;

namespace FPMXLClient.ReportManagement
{
    public partial class FormattingSheet
    {
        private static readonly ConditionalWeakTable<object, object> FormattingSheets = new ConditionalWeakTable<object, object>();
        public static string CHANGE_FIRST_MEMBER { get; set; }
        public static string CHANGE_SECOND_MEMBER { get; set; }
        public static void ClearMapOfIsAFormattingSheet() { }
        public static bool ContainsAFormattingSheet(object arg0) => arg0 is Xl._Workbook book && book.Worksheets.Cast<object>().Any(IsAFormattingSheet);
        public static string DOWN_FIRST_MEMBER { get; set; }
        public static string DOWN_SECOND_MEMBER { get; set; }
        public static void EditDataValidation(global::Microsoft.Office.Interop.Excel._Worksheet activeWorksheet) { }
        /// <summary>Adds a formatting sheet after the last sheet of the workbook, under the default name (numbered when taken).</summary>
        public static Xl._Worksheet GenerateFormattingSheet(object arg0, bool arg1)
        {
            var book = (Xl._Workbook)arg0;
            var sheet = (Xl._Worksheet)book.Worksheets.Add(After: book.Worksheets[book.Worksheets.Count]);
            string name = global::FPMXLClient.Common.Properties.Resources.IDS_FORMATTING_SHEET_DEFAULT_NAME;
            for (int i = 2; book.Worksheets.Cast<Xl._Worksheet>().Any(s => s != sheet && string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)); i++)
                name = global::FPMXLClient.Common.Properties.Resources.IDS_FORMATTING_SHEET_DEFAULT_NAME + " " + i;
            sheet.Name = name;
            FormattingSheets.Add(sheet, null);
            return sheet;
        }
        public static System.Collections.Generic.List<string> GetFormattingSheets(Xl.Workbook book) => book.Worksheets.Cast<Xl._Worksheet>().Where(IsAFormattingSheet).Select(s => s.Name).ToList();
        public static void HideUnhideSelectedCells(global::Microsoft.Office.Interop.Excel._Worksheet arg0, bool arg1) { }
        public static bool IsAFormattingSheet(object sourceSheet) => sourceSheet != null && FormattingSheets.TryGetValue(sourceSheet, out _);
        public static bool IsDataOrLabelRange(global::Microsoft.Office.Interop.Excel.Range target) => default;
        public static void LockUnlockSelectedCells(global::Microsoft.Office.Interop.Excel._Worksheet arg0, bool arg1) { }
        public static dynamic OB_DATABASE_LEVEL_HIERARCHY { get; set; }
        public static dynamic OB_RELATIVE_LEVEL_HIERARCHY { get; set; }
        public static void static_ActionOnMember(global::Microsoft.Office.Interop.Excel._Worksheet sourceSheet, string identifier, string empty, string empty2) { }
        public static void static_AddOrRemoveDimension(global::Microsoft.Office.Interop.Excel._Worksheet sourceSheet, object caller, object arg2, object arg3) { }
        public static void static_AddOrRemoveLevel(global::Microsoft.Office.Interop.Excel._Worksheet sourceSheet, object caller) { }
        public static string UP_FIRST_MEMBER { get; set; }
        public static string UP_SECOND_MEMBER { get; set; }
        public static void updateOptionButton(global::Microsoft.Office.Interop.Excel._Worksheet sourceSheet, global::Microsoft.Office.Interop.Excel.Shape activeControl) { }
        public static void UpdateStartFromTopCheckBox(global::Microsoft.Office.Interop.Excel._Worksheet sourceSheet, global::Microsoft.Office.Interop.Excel.Shape activeControl) { }
    }
}
