/*
 * Each test saves a workbook to a unique temp .xlsx, closes it, reopens it through Excel, checks
 * what comes back, and deletes the file in finally. A reopen that throws TypeLoadException is
 * tolerated, and App.ActiveWorkbook is then taken as the opened book. The first test does
 * everything inside Connected. The second test reopens only after Connected has returned.
 */
using System;
using System.IO;
using FPMXLClient.AutoConnection;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    /// <summary>
    /// A sheet's reports are kept in its saved workbook and found again, with their expanded rows, when it is opened.
    /// </summary>
    [Collection("AddIn")]
    public class SavedReportsTests
    {
        private readonly AddInFixture _addIn;

        public SavedReportsTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        [Fact]
        public void ReportsSavedWithTheBookClearedOfDataAreFoundAndRefreshedWhenItIsOpened()
        {
            // The GUID keeps repeated runs from reusing one another's file.
            string path = Path.Combine(Path.GetTempPath(), "h15-reports-" + Guid.NewGuid().ToString("N") + ".xlsx");
            Connected(Api, () =>
            {
                var book = NewWorkbook(_addIn.App);
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                Api.CreateReport(sheet, Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null);
                sheet.get_Range("A2").Select();
                // Expanding the member in A2 adds the child rows that the row-axis check expects
                // to find again after reopening.
                Api.ExpandMember("A2");
                // The second report is anchored at E10, so the data cell kept for comparison is
                // F11.
                Api.CreateReport(sheet, Finance, "Revenue", "2024.Q1", 0, "REVENUE", 0, sheet.get_Range("E10"));
                object revenue = sheet.get_Range("B3").Value2, revenueAtE10 = sheet.get_Range("F11").Value2;
                Assert.NotNull(revenue);
                // With clear-data-on-save the file keeps the reports without their values. That is
                // why B3 reads null until RefreshActiveSheet.
                Api.SetSheetOption(sheet, (int)SheetOptionType.WorkbookOptionClearDataOnSave, true);
                book.SaveAs(path);
                book.Close(false);
                // Opening a path that does not exist must throw an IOException or a subclass of
                // it.
                Assert.ThrowsAny<IOException>(() => _addIn.App.Workbooks.Open(path + ".missing"));

                try
                {
                    _addIn.App.Workbooks.Open(path);
                }
                catch (TypeLoadException)
                {
                    // The sheet events' platform stop; the workbook is open.
                }
                var opened = _addIn.App.ActiveWorkbook;
                try
                {
                    sheet = (Excel.Worksheet)opened.ActiveSheet;
                    Assert.Equal(new[] { "000", "001" }, Api.GetAllReportNames(sheet));
                    Assert.Null(sheet.get_Range("B3").Value2);
                    Api.RefreshActiveSheet();
                    // Each row member is a dotted name. Its third segment, with brackets trimmed,
                    // is compared. For example, a member whose third part is [REVENUE] yields
                    // REVENUE.
                    Assert.Equal(new[] { "NETINCOME", "REVENUE", "EXPENSES" }, Array.ConvertAll(Api.GetRowAxisMembers(sheet, "000"), m => m.Split('.')[2].Trim('[', ']')));
                    Assert.Equal(revenue, sheet.get_Range("B3").Value2);
                    Assert.Equal(revenueAtE10, sheet.get_Range("F11").Value2);
                }
                finally
                {
                    opened.Close(false);
                    File.Delete(path);
                }
            });
        }

        /// <summary>
        /// H1 is evaluated through EVGET while connected, and H2 holds an error. After the book is
        /// reopened outside Connected, H1 must still read 100 and H2 its error value.
        /// </summary>
        [Fact]
        public void ASavedBooksFormulaCellsShowWhatTheyShowedWhenItIsOpenedBeforeAnyLogon()
        {
            string path = Path.Combine(Path.GetTempPath(), "h82-shown-" + Guid.NewGuid().ToString("N") + ".xlsx");
            var book = NewWorkbook(_addIn.App);
            Connected(Api, () =>
            {
                Cell(book, "H1").Formula = "=EVGET(\"Finance\",\"RENT\",\"US\",\"2024.Q1\",\"ACTUAL\")";
                Cell(book, "H2").Formula = "=1/0";
                book.SaveAs(path);
                book.Close(false);
            });
            try
            {
                _addIn.App.Workbooks.Open(path);
            }
            catch (TypeLoadException)
            {
                // The sheet events' platform stop; the workbook is open.
            }
            var opened = _addIn.App.ActiveWorkbook;
            try
            {
                Assert.Equal(100d, Cell(opened, "H1").Value2);
                Assert.Equal(-2146826281, Cell(opened, "H2").Value2); // #DIV/0!
            }
            finally
            {
                opened.Close(false);
                File.Delete(path);
            }
        }
    }
}
