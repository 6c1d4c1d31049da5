// Stand-in for FPMXLClient.ReportManagement.DocumentOptionsRepository, part of a library of the product that the repository does not hold.
// Keeps the sheet options of each worksheet for as long as the worksheet lives (a wrapper of the worksheet, such as
// EPMExcelSheet or an office document, stands for its worksheet); closing a book forgets its sheets' options. A worksheet's
// options are first read from its workbook, which keeps those saved (SheetOptions.file.cs).
using System;
using System.Runtime.CompilerServices;

namespace FPMXLClient.ReportManagement
{
    public partial class DocumentOptionsRepository
    {
        private static readonly ConditionalWeakTable<object, SheetOptions> Options = new ConditionalWeakTable<object, SheetOptions>();

        public static void CloseBook(global::Microsoft.Office.Interop.Excel._Workbook workbook)
        {
            if (workbook == null) return;
            foreach (var sheet in workbook.Worksheets) Options.Remove(sheet);
        }

        public static dynamic GetExistingSheetOptionsOrNull(object currentWorksheet)
        {
            var key = KeyOf(currentWorksheet);
            return key != null && Options.TryGetValue(key, out var options) ? options : null;
        }

        public static dynamic GetSheetOptions(object arg0)
        {
            var key = KeyOf(arg0);
            return key == null ? new SheetOptions() : Options.GetValue(key, SheetOptions.Of);
        }

        private static object KeyOf(object sheetOrWrapper)
        {
            if (sheetOrWrapper is global::FPMXLClient.Office.EPMExcelSheet epmSheet) return epmSheet.GetOfficeDocument();
            if (sheetOrWrapper is global::FPMXLClient.Common.IOfficeDocument document) return document.GetOfficeDocument();
            return sheetOrWrapper;
        }
    }
}
