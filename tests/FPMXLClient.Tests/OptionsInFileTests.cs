using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.AutoConnection;
using FPMXLClient.EvdreManagement.Options;
using Microsoft.Office.Core;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    /// <summary>
    /// Sheet options, workbook options and legacy workbook options are kept in the saved workbook: a book opened from the
    /// file (a new workbook, as in a new Excel) reads them back, refreshes on open and clears its data when saved.
    /// </summary>
    [Collection("AddIn")]
    public class OptionsInFileTests
    {
        private readonly AddInFixture _addIn;

        public OptionsInFileTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        // Saves the book to a new file, closes it and opens the file: the test's body runs on the book opened, closed at the end.
        private void Reopened(Excel.Workbook book, Action<Excel.Workbook, Excel.Worksheet> body) => Reopened(_addIn.App, book, body);

        internal static void Reopened(Excel.Application app, Excel.Workbook book, Action<Excel.Workbook, Excel.Worksheet> body)
        {
            string path = Path.Combine(Path.GetTempPath(), "h7-options-" + Guid.NewGuid().ToString("N") + ".xlsx");
            book.SaveAs(path);
            book.Close(false);
            try
            {
                app.Workbooks.Open(path);
            }
            catch (TypeLoadException)
            {
                // The sheet events' platform stop; the workbook is open.
            }
            var opened = app.ActiveWorkbook;
            try
            {
                body(opened, (Excel.Worksheet)opened.ActiveSheet);
            }
            finally
            {
                opened.Close(false);
                File.Delete(path);
            }
        }

        // A new book whose sheet has a net income report (its value at B2).
        private Excel.Workbook BookWithReport(out Excel.Worksheet sheet, out object netIncome)
        {
            var book = NewWorkbook(_addIn.App);
            sheet = (Excel.Worksheet)book.ActiveSheet;
            Api.CreateReport(sheet, Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null);
            netIncome = sheet.get_Range("B2").Value2;
            Assert.NotNull(netIncome);
            return book;
        }

        private static PropertyGrid Grid(Control control) =>
            control as PropertyGrid ?? control.Controls.Cast<Control>().Select(Grid).FirstOrDefault(grid => grid != null);

        [Fact]
        public void SheetAndWorkbookOptionsSetAndSavedAreReadBackInTheOpenedBook()
        {
            var book = NewWorkbook(_addIn.App);
            var sheet = (Excel.Worksheet)book.ActiveSheet;
            Api.SetSheetOption(sheet, (int)SheetOptionType.KeepFormulaAfterRefresh, true);
            Api.SetSheetOption(sheet, (int)SheetOptionType.EmptyValueReplacement, "zero");
            Api.SetSheetOption(sheet, (int)SheetOptionType.WorkbookOptionRefreshOnOpen, true);
            Assert.ThrowsAny<Exception>(() => Api.SetSheetOption(sheet, (int)SheetOptionType.IntelligentFormattingSheet, "NoSuchSheet"));

            Reopened(book, (opened, openedSheet) =>
            {
                Assert.Equal(true, Api.GetSheetOption(openedSheet, (int)SheetOptionType.KeepFormulaAfterRefresh));
                Assert.Equal("zero", Api.GetSheetOption(openedSheet, (int)SheetOptionType.EmptyValueReplacement));
                Assert.Equal(true, Api.GetSheetOption(openedSheet, (int)SheetOptionType.WorkbookOptionRefreshOnOpen));
                Assert.Equal(false, Api.GetSheetOption(openedSheet, (int)SheetOptionType.WorkbookOptionClearDataOnSave));
                Assert.Null(Api.GetSheetOption(openedSheet, (int)SheetOptionType.IntelligentFormattingSheet));
            });
        }

        // A book that asks for the EVDRE expand on open is read as one asking for the refresh.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void LegacyWorkbookOptionsSetInTheirDialogAreReadBackAndRefreshTheOpenedBook(bool expand)
        {
            Connected(Api, () =>
            {
                var book = BookWithReport(out var sheet, out object netIncome);
                sheet.get_Range("D10").Formula = "=EVDRE(\"Finance\")";
                Api.SetSheetOption(sheet, (int)SheetOptionType.WorkbookOptionClearDataOnSave, true);
                using (In("Workbook Options", form =>
                {
                    var options = (LegacyWorkbookOptions)Grid(form).SelectedObject;
                    options.RefreshOnOpen = true;
                    options.ExpandOnWorkbookOpen = expand;
                    options.ExpansionOptions = 2;
                }, "OK"))
                    _addIn.Connect.RibbonOnAction(new RibbonControl("WorkbookOptions"));

                Reopened(book, (opened, openedSheet) =>
                {
                    var options = LegacyWorkbookOptions.RetrieveFromWorkbook(opened);
                    Assert.True(options.RefreshOnOpen);
                    Assert.Equal(expand, options.ExpandOnWorkbookOpen);
                    Assert.Equal(2, options.ExpansionOptions);
                    Assert.Null(openedSheet.get_Range("B2").Value2);

                    // What the workbook's activation does next for the book being opened (the platform stops it before).
                    ExcelEvents.ForceRefresh(opened, true);
                    Assert.Equal(netIncome, openedSheet.get_Range("B2").Value2);
                });
            });
        }

        [Fact]
        public void TheOpenedBookRefreshesOnOpenAndClearsItsDataOnSave()
        {
            Connected(Api, () =>
            {
                var book = BookWithReport(out var sheet, out object netIncome);
                Api.SetSheetOption(sheet, (int)SheetOptionType.WorkbookOptionClearDataOnSave, true);
                Api.SetSheetOption(sheet, (int)SheetOptionType.WorkbookOptionRefreshOnOpen, true);

                Reopened(book, (opened, openedSheet) =>
                {
                    Assert.Null(openedSheet.get_Range("B2").Value2);
                    // What the workbook's activation does next for the book being opened (the platform stops it before).
                    ExcelEvents.ForceRefresh(opened, true);
                    Assert.Equal(netIncome, openedSheet.get_Range("B2").Value2);

                    opened.Save();
                    Assert.Null(openedSheet.get_Range("B2").Value2);
                });
            });
        }
    }
}
