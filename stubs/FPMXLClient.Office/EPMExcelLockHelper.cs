// Stand-in for FPMXLClient.Office.EPMExcelLockHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office
{
    public partial class EPMExcelLockHelper
    {
        public EPMExcelLockHelper() {  }
        public EPMExcelLockHelper(object sheet) {  }
        public static bool CurrBookProtected(global::Microsoft.Office.Interop.Excel.Workbook book) => default;
        public static bool CurrBookProtected() => default;
        public static bool CurrSheetProtected(global::Microsoft.Office.Interop.Excel.Worksheet sheet) => default;
        public static bool CurrSheetProtected() => default;
        public void Lock() { }
        public void SetNewLocking(object sheetLocked, object workbookProtected, string pass, object protectionOptions) { }
        public void Unlock() { }
        public void Unlock(global::Microsoft.Office.Interop.Excel.Worksheet excelSheet) { }
    }
}
