using System;
using System.Collections.Generic;
using FPMXLClient.Connection;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    /// <summary>
    /// A workbook refresh and a workbook submit read and send each sheet's reports with that sheet's own context
    /// (a sheet locked to US, a sheet without a lock reading the selected FR), whichever sheet they start from; the active
    /// sheet stays active and keeps its lock.
    /// </summary>
    [Collection("AddIn")]
    public class WorkbookSheetContextTests
    {
        private readonly AddInFixture _addIn;

        public WorkbookSheetContextTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        // With FR selected, the book's first sheet locked to US and a second sheet without a lock, each with a report of
        // the account on 2024.Q1; the work runs, then the book is closed and WORLD selected again.
        private void WithLockedAndFreeSheet(string account, Action<Excel.Workbook, Excel.Worksheet, Excel.Worksheet> work)
        {
            var book = NewWorkbook(_addIn.App);
            Connected(Api, () =>
            {
                Api.SetContextMember(Finance, "Entity", "FR");
                var locked = (Excel.Worksheet)book.ActiveSheet;
                try
                {
                    // SetContextOptions ends, once its work is done, in the platform's stop (the context bar's WPF view).
                    var stop = Record.Exception(() => Api.SetContextOptions(locked, Finance, "Entity", "US"));
                    Assert.True(stop == null || stop.Message.Contains("target of an invocation"), stop?.Message);
                    Api.CreateReport(locked, Finance, account, "2024.Q1", 0, account, 0, null);
                    var free = (Excel.Worksheet)book.Worksheets.Add(After: locked);
                    Api.CreateReport(free, Finance, account, "2024.Q1", 0, account, 0, null);
                    work(book, locked, free);
                }
                finally
                {
                    book.Close(false);
                    Api.SetContextMember(Finance, "Entity", "WORLD");
                }
            });
        }

        private static object B2(Excel.Worksheet sheet) => sheet.get_Range("B2").Value2;

        [Fact]
        public void AWorkbookRefreshFromTheLockedSheetReadsEachSheetsReportInItsOwnContext()
        {
            WithLockedAndFreeSheet("REVENUE", (book, locked, free) =>
            {
                locked.Activate();

                Api.RefreshActiveWorkBook();

                Assert.Equal(1200d, Convert.ToDouble(B2(locked)));
                Assert.Equal(800d, Convert.ToDouble(B2(free)));
                Assert.Same(locked, book.ActiveSheet);
                Assert.Equal("[Entity].[PARENTH1].[US]", Api.GetContextMember(Finance, "Entity"));
            });
        }

        [Fact]
        public void AWorkbookSubmitFromTheFreeSheetSendsEachSheetsReportToItsOwnContext()
        {
            WithLockedAndFreeSheet("SALARIES", (book, locked, free) =>
            {
                try
                {
                    locked.get_Range("B2").Value2 = 610d;
                    free.get_Range("B2").Value2 = 260d;
                    free.Activate();

                    Api.SubmitWorkBook(book);

                    free.get_Range("E1").Formula = "=EVGET(\"Finance\",\"SALARIES\",\"US\",\"2024.Q1\",\"ACTUAL\")";
                    free.get_Range("E2").Formula = "=EVGET(\"Finance\",\"SALARIES\",\"FR\",\"2024.Q1\",\"ACTUAL\")";
                    Assert.Equal(610d, Convert.ToDouble(free.get_Range("E1").Value2));
                    Assert.Equal(260d, Convert.ToDouble(free.get_Range("E2").Value2));
                    Assert.Same(free, book.ActiveSheet);
                    Assert.Equal("[Entity].[PARENTH1].[FR]", Api.GetContextMember(Finance, "Entity"));
                }
                finally
                {
                    foreach (var entity in new Dictionary<string, decimal?> { { "US", 500m }, { "FR", null } })
                        LocalServer.Instance.SetValue("SAMPLE", "Finance", new Dictionary<string, string>
                        {
                            { "Account", "SALARIES" }, { "Entity", entity.Key }, { "Time", "2024.Q1" }, { "Category", "ACTUAL" },
                        }, entity.Value);
                }
            });
        }
    }
}
