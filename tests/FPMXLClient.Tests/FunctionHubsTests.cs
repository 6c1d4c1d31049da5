/*
 * Types worksheet functions into cells of a fresh connected sheet and reads back what the add-in
 * computes. OnSheet makes the book, sets the sample model as the sheet's active connection inside
 * Connected, and closes the book unsaved however the test ends. Compute writes a formula and reads
 * Value2 straight away, so each result is the one computed when the formula was entered. User
 * options a test turns on (DoubleClick, UseEPMMemberIDInEVFomulas) are turned off in finally, so
 * later tests in the collection do not inherit them.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // Worksheet functions typed as a user types them: EVLCK's date, EVGTS's scale and EVBET's sign by the
    // account's type, EVMNU and EPMExecuteAPI (label, double-click) and an EV formula with EPMMemberID inside.
    [Collection("AddIn")]
    public class FunctionHubsTests
    {
        private readonly AddInFixture _addIn;

        public FunctionHubsTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        // Runs the test on a new sheet whose active connection is the sample model.
        private void OnSheet(Action<Excel.Worksheet> test)
        {
            var book = _addIn.App.Workbooks.Add();
            Connected(Api, () =>
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                Api.SetActiveConnection(sheet, Finance);
                try
                {
                    // Runs inside the try, so the book is closed even when an assertion fails.
                    test(sheet);
                }
                finally
                {
                    book.Close(false);
                }
            });
        }

        /// <summary>
        /// Returns Value2 as the cell gives it, a string or a number; each caller casts or converts
        /// it to the type it expects.
        /// </summary>
        private static object Compute(Excel.Worksheet sheet, string cell, string formula)
        {
            sheet.get_Range(cell).Formula = formula;
            return sheet.get_Range(cell).Value2;
        }

        [Fact]
        public void EvlckLevelTwoAnswersWhenTheStateWasSet()
        {
            OnSheet(sheet =>
            {
                Api.SetContextMember(Finance, "Entity", "US");
                Api.SetContextMember(Finance, "Time", "2024.Q2");
                // The Work Status form opened by EditWorkstatusButton gets Started and OK; the
                // using scope wraps the click, so the answer is in place before the form opens.
                using (In("Work Status", form => Find<ComboBox>(form, "State").SelectedItem = "Started", "OK"))
                    _addIn.Connect.RibbonOnAction(new RibbonControl("EditWorkstatusButton"));
                var when = DateTime.Parse((string)Compute(sheet, "A1", "=EVLCK(\"Finance\",2,\"US,2024.Q2\")"), CultureInfo.CurrentCulture);
                // EVLCK level 2 for US,2024.Q2 is expected to return when the state was set, as
                // text in the current culture; the window runs from five minutes back to one
                // minute ahead.
                Assert.InRange(when, DateTime.Now.AddMinutes(-5), DateTime.Now.AddMinutes(1));
            });
        }

        [Fact]
        public void EvgtsScalesAnIncomeAndEvbetTurnsAnExpensesVariance()
        {
            OnSheet(sheet =>
            {
                Assert.Equal(0.8, Convert.ToDouble(Compute(sheet, "A1", "=EVGTS(\"Finance\",\"1000\",\"REVENUE\",\"FR\",\"2024.Q1\",\"ACTUAL\")")));
                // EVBET with 120 and 100 gives the variance signed by the account's type: for the
                // expense RENT 100 − 120 = −20, for the income REVENUE 120 − 100 = 20.
                Assert.Equal(-20d, Convert.ToDouble(Compute(sheet, "A2", "=EVBET(\"Finance\",\"RENT\",120,100)")));
                Assert.Equal(20d, Convert.ToDouble(Compute(sheet, "A3", "=EVBET(\"Finance\",\"REVENUE\",120,100)")));
            });
        }

        [Fact]
        public void EvmnuShowsItsLabelAndADoubleClickRunsItsCall()
        {
            OnSheet(sheet =>
            {
                // The cell shows EVMNU's label argument; the remaining arguments are the
                // SetContextMember call that a double-click runs.
                Assert.Equal("Go to France", Compute(sheet, "A1", "=EVMNU(\"SetContextMember\",\"Go to France\",\"" + Finance + "\",\"Entity\",\"FR\")"));
                Assert.Equal("Open", Compute(sheet, "A2", "=EPMExecuteAPI(\"RefreshActiveSheet\",\"Open\")"));
                Api.SetUserOption("DoubleClick", true);
                try
                {
                    sheet.get_Range("A1").Select();
                    // Double-clicking A1 runs the EVMNU call; the context member then reads back
                    // in its full unique-name form for FR.
                    _addIn.App.DoubleClick();
                }
                finally
                {
                    Api.SetUserOption("DoubleClick", false);
                }
                Assert.Equal("[Entity].[PARENTH1].[FR]", Api.GetContextMember(Finance, "Entity"));
            });
        }

        [Fact]
        public void AnEvFormulaWithEpmMemberIdInsideShowsItsValue()
        {
            OnSheet(sheet =>
            {
                Api.CreateReport(sheet, Finance, "Net income", "2024.Q1", 0, "REVENUE", 0, null);
                Api.SetUserOption("UseEPMMemberIDInEVFomulas", true);
                try
                {
                    // A2 holds the REVENUE row of the report built above; with the option on, the
                    // typed A2 reference is expected to be rewritten as EPMMemberID(A2), as the
                    // next assertion reads.
                    Assert.Equal(800d, Convert.ToDouble(Compute(sheet, "H1", "=EVGET(\"Finance\",A2,\"FR\",\"2024.Q1\",\"ACTUAL\")")));
                    Assert.Equal("=EVGET(\"Finance\",EPMMemberID(A2),\"FR\",\"2024.Q1\",\"ACTUAL\")", sheet.get_Range("H1").Formula);
                }
                finally
                {
                    Api.SetUserOption("UseEPMMemberIDInEVFomulas", false);
                }
            });
        }
    }
}
