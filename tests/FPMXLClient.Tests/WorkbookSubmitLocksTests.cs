/*
 * Checks that a workbook submit sends the EVSND, EPMSaveDataOnly and EVCOM cells of each sheet
 * with that sheet's own context. The first sheet is locked to Category BUDGET and the second has
 * no lock, while Entity FR is selected for both. After the submit, EVGET and EVCGT formulas on the
 * free sheet read the stored values back. The finally block clears every written cell and the
 * comment on the local server, closes the book and selects Entity WORLD again, so other tests in
 * the "AddIn" collection start from the same data.
 */
using System;
using System.Collections.Generic;
using FPMXLClient.Connection;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    /// <summary>
    /// A workbook submit sends each sheet's EVSND, EPMSaveDataOnly and EVCOM with the context of that sheet: the locked
    /// sheet's to its lock, the other's to the selected members.
    /// </summary>
    [Collection("AddIn")]
    public class WorkbookSubmitLocksTests
    {
        /// <summary>
        /// The comment text that EVCOM sends; the cleanup also finds the stored comment by this
        /// text.
        /// </summary>
        private const string Comment = "Rent of the locked sheet";
        private readonly AddInFixture _addIn;

        public WorkbookSubmitLocksTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        /// <summary>
        /// Sets the formula and reads Value2 at once, so the result is the value Excel computed for
        /// the formula.
        /// </summary>
        private static object Compute(Excel.Worksheet sheet, string cell, string formula)
        {
            sheet.get_Range(cell).Formula = formula;
            return sheet.get_Range(cell).Value2;
        }

        /// <summary>
        /// Puts the value in the cell and the function in column D of the same row, so "C1" gets
        /// its formula in "D1". Only a one-letter column maps correctly.
        /// </summary>
        private static void Enter(Excel.Worksheet sheet, string cell, object value, string formula)
        {
            sheet.get_Range(cell).Value2 = value;
            sheet.get_Range("D" + cell.Substring(1)).Formula = formula;
        }

        [Fact]
        public void AWorkbookSubmitSendsEachSheetsFunctionsToItsOwnSheetsContext()
        {
            var book = NewWorkbook(_addIn.App);
            Connected(Api, () =>
            {
                Api.SetContextMember(Finance, "Entity", "FR");
                var locked = (Excel.Worksheet)book.ActiveSheet;
                try
                {
                    // SetContextOptions ends, once its work is done, in the platform's stop (the context bar's WPF view).
                    var stop = Record.Exception(() => Api.SetContextOptions(locked, Finance, "Category", "BUDGET"));
                    Assert.True(stop == null || stop.Message.Contains("target of an invocation"), stop?.Message);
                    // The locked sheet's three functions name no entity or category, so they
                    // should land at FR from the selection and BUDGET from the lock.
                    Enter(locked, "C1", 222d, "=EVSND(C1,\"Finance\",\"SALARIES\",\"2024.Q2\")");
                    Enter(locked, "C2", 33d, "=EPMSaveDataOnly(C2,\"Finance\",\"RENT\",\"2024.Q2\")");
                    Enter(locked, "C3", Comment, "=EVCOM(C3,\"Finance\",\"RENT\",\"2024.Q2\")");
                    var free = (Excel.Worksheet)book.Worksheets.Add(After: locked);
                    // The exception is discarded; only the connection the sheet takes matters
                    // here.
                    Record.Exception(() => Api.SetActiveConnection(free, Finance)); // the same stop, after the sheet took its connection
                    Enter(free, "C1", 77d, "=EVSND(C1,\"Finance\",\"REVENUE\",\"2024.Q2\")");

                    Api.SubmitWorkBook(book);

                    Assert.Equal(222d, Convert.ToDouble(Compute(free, "E1", "=EVGET(\"Finance\",\"SALARIES\",\"FR\",\"2024.Q2\",\"BUDGET\")")));
                    Assert.Equal(33d, Convert.ToDouble(Compute(free, "E2", "=EVGET(\"Finance\",\"RENT\",\"FR\",\"2024.Q2\",\"BUDGET\")")));
                    Assert.Equal(Comment, Compute(free, "E3", "=EVCGT(\"Finance\",\"RENT\",\"FR\",\"2024.Q2\",\"BUDGET\")"));
                    // The free sheet's REVENUE is read under ACTUAL, which shows that the locked
                    // sheet's BUDGET did not carry over to the other sheet.
                    Assert.Equal(77d, Convert.ToDouble(Compute(free, "E4", "=EVGET(\"Finance\",\"REVENUE\",\"FR\",\"2024.Q2\",\"ACTUAL\")")));
                }
                finally
                {
                    // Resets all six account and category cells for FR in 2024.Q2, both categories
                    // included, so a value sent to the wrong category is cleared too.
                    foreach (var account in new[] { "SALARIES", "RENT", "REVENUE" })
                        foreach (var category in new[] { "ACTUAL", "BUDGET" })
                            LocalServer.Instance.SetValue("SAMPLE", "Finance", new Dictionary<string, string>
                            {
                                { "Account", account }, { "Entity", "FR" }, { "Time", "2024.Q2" }, { "Category", category },
                            }, null);
                    foreach (var comment in LocalServer.Through((object)ConnectionManager.GetActiveConnection()).FindComments("Finance", null, Comment))
                        comment.Remove();
                    book.Close(false);
                    Api.SetContextMember(Finance, "Entity", "WORLD");
                }
            });
        }
    }
}
