// Stand-in for FPMXLClient.ReportManagement.FormattingSheet, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class FormattingSheet
    {
        public static string CHANGE_FIRST_MEMBER { get; set; }
        public static string CHANGE_SECOND_MEMBER { get; set; }
        public static void ClearMapOfIsAFormattingSheet() { }
        public static bool ContainsAFormattingSheet(object arg0) => default;
        public static string DOWN_FIRST_MEMBER { get; set; }
        public static string DOWN_SECOND_MEMBER { get; set; }
        public static void EditDataValidation(global::Microsoft.Office.Interop.Excel._Worksheet activeWorksheet) { }
        public static global::Microsoft.Office.Interop.Excel._Worksheet GenerateFormattingSheet(object arg0, bool arg1) => default;
        public static System.Collections.Generic.List<string> GetFormattingSheets(global::Microsoft.Office.Interop.Excel.Workbook book) => default;
        public static void HideUnhideSelectedCells(global::Microsoft.Office.Interop.Excel._Worksheet arg0, bool arg1) { }
        public static bool IsAFormattingSheet(object sourceSheet) => default;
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
