// Stand-in for FPMXLClient.Office.EPMExcelLockHelper, part of a library of the product that the repository does not hold.
// The add-in's lock of a worksheet (and of its workbook's structure): Unlock lifts the protection that is on them, with the
// passwords that the add-in keeps in the sheet options (SheetPwd) and the file options (WorkbookPwd), so that the add-in
// can write; Lock puts back the protection found by Unlock, or the one SetNewLocking asked for, with its password.
using System;
using FPMXLClient.ReportManagement;
using Xl = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Office
{
    public partial class EPMExcelLockHelper
    {
        private Xl._Worksheet _sheet;
        private Xl._Workbook _book;
        private bool _unlocked;
        private bool _sheetLocked;
        private bool _bookProtected;
        private string _sheetPassword;
        private string _bookPassword;

        /// <summary>The lock of the active sheet and workbook.</summary>
        public EPMExcelLockHelper() : this(OfficeApplicationManager.TryGetExcelApplication()?.ActiveSheet) { }

        /// <summary>The lock of a worksheet and its workbook, or of a workbook alone.</summary>
        public EPMExcelLockHelper(object sheet)
        {
            _sheet = sheet as Xl._Worksheet;
            _book = _sheet != null ? _sheet.Parent as Xl._Workbook : sheet as Xl._Workbook;
        }

        public static bool CurrBookProtected(Xl.Workbook book) => book != null && book.ProtectStructure;

        public static bool CurrBookProtected() => CurrBookProtected(OfficeApplicationManager.TryGetExcelApplication()?.ActiveWorkbook as Xl.Workbook);

        public static bool CurrSheetProtected(Xl.Worksheet sheet) => sheet != null && sheet.ProtectContents;

        public static bool CurrSheetProtected() => CurrSheetProtected(OfficeApplicationManager.TryGetExcelApplication()?.ActiveSheet as Xl.Worksheet);

        public void Unlock(Xl.Worksheet excelSheet)
        {
            _sheet = excelSheet;
            Unlock();
        }

        public void Unlock()
        {
            if (_unlocked)
                return;
            _sheetLocked = _sheet != null && _sheet.ProtectContents;
            _bookProtected = _book != null && _book.ProtectStructure;
            if (_sheetLocked)
            {
                _sheetPassword = (DocumentOptionsRepository.GetExistingSheetOptionsOrNull(_sheet) as SheetOptions)?.SheetPwd;
                _sheet.Unprotect(_sheetPassword);
            }
            if (_bookProtected)
            {
                _bookPassword = ((IFileOptions)FileOptionsManager.GetOptionsFile(_book)).WorkbookPwd;
                _book.Unprotect(_bookPassword);
            }
            _unlocked = true;
        }

        /// <summary>The protection that Lock puts on: the sheet's and the workbook's, with the password.</summary>
        public void SetNewLocking(object sheetLocked, object workbookProtected, string pass, object protectionOptions)
        {
            _sheetLocked = Convert.ToBoolean(sheetLocked);
            _bookProtected = Convert.ToBoolean(workbookProtected);
            _sheetPassword = _bookPassword = pass;
            _unlocked = true;
        }

        public void Lock()
        {
            if (!_unlocked)
                return;
            if (_sheetLocked && _sheet != null && !_sheet.ProtectContents)
                _sheet.Protect(_sheetPassword);
            if (_bookProtected && _book != null && !_book.ProtectStructure)
                _book.Protect(_bookPassword);
            _unlocked = false;
        }
    }
}
