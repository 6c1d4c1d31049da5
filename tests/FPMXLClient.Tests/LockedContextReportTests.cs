/*
 * Three xUnit tests drive the add-in's automation object against one sheet, each run inside
 * DialogPlay's Connected. Before any lock is set, Revenue reads the server's own figure for an
 * entity through a scratch EVGET cell. After CreateReport or RefreshActiveSheet, that figure is
 * compared with the report's value in B2. Each test selects FR first, so a locked US figure can be
 * told apart from the selected member. Each finally closes the book and sets Entity back to WORLD,
 * so the next test in the AddIn collection starts from the same selection.
 */
using System;
using System.IO;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    /// <summary>
    /// A report reads the context member locked on its sheet (else on its book), also once the saved book is opened again;
    /// after a new logon the active sheet reads its lock again; a report on a sheet without a lock follows the selected member.
    /// </summary>
    [Collection("AddIn")]
    public class LockedContextReportTests
    {
        private readonly AddInFixture _addIn;

        public LockedContextReportTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        /// <summary>
        /// Assert.IsAssignableFrom fails the test at once, with a clear message, if the COM
        /// add-in's Object is not an EPMAddInAutomation.
        /// </summary>
        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        // SetContextOptions ends, once its work is done, in the platform's stop (the context bar's WPF view under Mono).
        private void Lock(object file, string member)
        {
            var stop = Record.Exception(() => Api.SetContextOptions(file, Finance, "Entity", member));
            // A null stop means SetContextOptions returned normally; any other exception fails the
            // test, with its message as the assertion text.
            Assert.True(stop == null || stop.Message.Contains("target of an invocation"), stop?.Message);
        }

        // The server's revenue of 2024.Q1 for an entity, as EVGET reads it in a cell of the sheet.
        private static double Revenue(Excel.Worksheet sheet, string entity)
        {
            // H1 serves as a scratch cell: the formula is written, its computed Value2 is read
            // back as a number, and then the cell is emptied.
            var cell = sheet.get_Range("H1");
            cell.Value = "=EVGET(\"Finance\",\"REVENUE\",\"" + entity + "\",\"2024.Q1\")";
            double value = Convert.ToDouble(cell.Value2);
            // Emptying H1 keeps the scratch formula out of the sheet before a report is created on
            // it.
            cell.Value = null;
            return value;
        }

        private static double B2(Excel.Worksheet sheet) => Convert.ToDouble(sheet.get_Range("B2").Value2);

        private Excel.Worksheet RevenueReport(Excel.Worksheet sheet)
        {
            Api.CreateReport(sheet, Finance, "Revenue", "2024.Q1", 0, "REVENUE", 0, null);
            // Returning the sheet lets the caller create a report on a freshly added sheet and
            // keep that sheet in one expression.
            return sheet;
        }

        [Fact]
        public void AReportReadsTheMemberLockedOnItsSheetAlsoAfterTheSavedBookIsOpened()
        {
            // A GUID in the name keeps repeated runs from sharing a temp file; the finally deletes
            // it.
            string path = Path.Combine(Path.GetTempPath(), "h6-locked-" + Guid.NewGuid().ToString("N") + ".xlsx");
            var book = NewWorkbook(_addIn.App);
            Connected(Api, () =>
            {
                Api.SetContextMember(Finance, "Entity", "FR");
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                try
                {
                    double us = Revenue(sheet, "US");
                    // Without this check, equal US and FR revenues would let B2 match us even if
                    // the lock were ignored.
                    Assert.NotEqual(Revenue(sheet, "FR"), us);
                    Lock(sheet, "US");
                    RevenueReport(sheet);
                    Assert.Equal(us, B2(sheet));
                    book.SaveAs(path);
                    book.Close(false);
                    // With the selection moved to WORLD, only the lock kept in the saved book can
                    // give B2 the US figure after reopening.
                    Api.SetContextMember(Finance, "Entity", "WORLD");

                    try
                    {
                        _addIn.App.Workbooks.Open(path);
                    }
                    catch (TypeLoadException)
                    {
                        // The sheet events' platform stop; the workbook is open.
                    }
                    // The result of Workbooks.Open is not used, because that call can end in a
                    // TypeLoadException; the book is taken from ActiveWorkbook instead.
                    book = _addIn.App.ActiveWorkbook;
                    sheet = (Excel.Worksheet)book.ActiveSheet;
                    Api.RefreshActiveSheet();
                    Assert.Equal(us, B2(sheet));
                }
                finally
                {
                    // By here, book is the reopened workbook if the reopen was reached, and the
                    // original one otherwise.
                    book.Close(false);
                    Api.SetContextMember(Finance, "Entity", "WORLD");
                    File.Delete(path);
                }
            });
        }

        [Fact]
        public void TheActiveSheetReadsItsLockAgainAfterANewLogon()
        {
            var book = NewWorkbook(_addIn.App);
            Connected(Api, () =>
            {
                Api.SetContextMember(Finance, "Entity", "FR");
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                try
                {
                    double us = Revenue(sheet, "US");
                    Lock(sheet, "US");
                    RevenueReport(sheet);
                    // The logoff and logon drop the session, and FR is selected again after it, so
                    // B2 equals us only if RefreshActiveSheet reads the sheet's lock once more.
                    Api.Logoff();
                    Api.SilentConnect(Finance, "admin", "sample-admin");
                    Api.SetContextMember(Finance, "Entity", "FR");
                    Api.RefreshActiveSheet();
                    Assert.Equal(us, B2(sheet));
                }
                finally
                {
                    book.Close(false);
                    Api.SetContextMember(Finance, "Entity", "WORLD");
                }
            });
        }

        [Fact]
        public void AReportOnASheetWithoutALockFollowsTheSelectedMember()
        {
            var book = NewWorkbook(_addIn.App);
            Connected(Api, () =>
            {
                Api.SetContextMember(Finance, "Entity", "FR");
                var locked = (Excel.Worksheet)book.ActiveSheet;
                try
                {
                    // All three figures are read before any report exists, giving the value
                    // expected in each later case.
                    double us = Revenue(locked, "US"), fr = Revenue(locked, "FR"), world = Revenue(locked, "WORLD");
                    Lock(locked, "US");
                    RevenueReport(locked);
                    // Worksheets.Add makes the new sheet active, so the next RefreshActiveSheet
                    // refreshes free rather than locked.
                    var free = RevenueReport((Excel.Worksheet)book.Worksheets.Add(After: locked));
                    Assert.Equal(fr, B2(free));

                    Api.SetContextMember(Finance, "Entity", "WORLD");
                    Api.RefreshActiveSheet();
                    Assert.Equal(world, B2(free));

                    // RefreshActiveSheet acts on the active sheet only, so locked must be
                    // activated before its US lock is read again under the WORLD selection.
                    locked.Activate();
                    Api.RefreshActiveSheet();
                    Assert.Equal(us, B2(locked));
                }
                finally
                {
                    book.Close(false);
                    Api.SetContextMember(Finance, "Entity", "WORLD");
                }
            });
        }
    }
}
