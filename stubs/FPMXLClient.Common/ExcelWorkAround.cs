// Stand-in for FPMXLClient.Common.ExcelWorkAround, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class ExcelWorkAround
    {
        public static string GetIntlFormula(global::Microsoft.Office.Interop.Excel.Range rangeToConvert) => rangeToConvert?.Formula as string;
        public static object GetIntlFormulas(global::Microsoft.Office.Interop.Excel.Range rangeToConvert) => rangeToConvert?.Formula;
        public static int GetIntVersion(global::Microsoft.Office.Interop.Excel.Application application) => default;
        // The range a reference names on the sheet (the active one when none is given) or on the sheet it names; none for no
        // reference or one that names nothing.
        public static global::Microsoft.Office.Interop.Excel.Range GetRange(global::Microsoft.Office.Interop.Excel._Worksheet worksheet, string captionCellRef)
        {
            worksheet = worksheet ?? global::FPMXLClient.Office.OfficeApplicationManager.GetExcelApplication()?.ActiveSheet as global::Microsoft.Office.Interop.Excel._Worksheet;
            try { return string.IsNullOrEmpty(captionCellRef) || worksheet == null ? null : worksheet.get_Range(captionCellRef); }
            catch (System.Runtime.InteropServices.COMException) { return null; }
        }
        public static char ListSeparator { get; set; } = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator[0];
        public static void SetIntlFormula(global::Microsoft.Office.Interop.Excel.Range rangeToTest, object arg1)
        {
            if (rangeToTest != null)
                rangeToTest.Formula = arg1;
        }
        public static string TryGetIntlFormula(global::Microsoft.Office.Interop.Excel.Range target) => target?.Formula as string;
    }
}
