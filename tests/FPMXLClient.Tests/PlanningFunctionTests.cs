/*
 * Runs the ribbon's planning functions on a report and checks the values they write. OnRows builds
 * the report, expands it to five rows and selects B2:B6. Run clicks a ribbon button and answers
 * the dialog it opens through SubmitDataTests.Answering, with the fill delegate setting the form's
 * fields and returning its result. At reads a cell rounded so that expected values can be compared
 * exactly.
 */
using System;
using System.Windows.Forms;
using FPMXLClient.DataManager.Base;
using FPMXLClient.DataManager.Factories;
using FPMXLClient.ProxyWrappers;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // The planning functions of the ribbon over B2:B6 of a report whose rows are NETINCOME, REVENUE, EXPENSES, SALARIES
    // and RENT under the context US: B3, B5 and B6 take input, B2 and B4 (parents) do not. Their dialogs are filled as a user fills them.
    [Collection("AddIn")]
    public class PlanningFunctionTests
    {
        /// <summary>
        /// This connection string is the same one that DialogPlay.Finance names in the other test
        /// classes.
        /// </summary>
        private const string Finance = "Class=BPC10MS;AppSetName=SAMPLE;Application=Finance;ServerUrl=local";
        private readonly AddInFixture _addIn;

        public PlanningFunctionTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private void OnRows(Action<Excel.Worksheet> test) => OnRows(_addIn, test);

        // A new sheet with the report, its rows expanded and B2:B6 selected; closed after the test.
        internal static void OnRows(AddInFixture addIn, Action<Excel.Worksheet> test)
        {
            var api = (EPMAddInAutomation)addIn.ComAddIn.Object;
            var book = addIn.App.Workbooks.Add();
            // The connection is made before the report is created, and it is closed in finally
            // together with the book.
            api.SilentConnect(Finance, "admin", "sample-admin");
            try
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                api.SetContextMember(Finance, "Entity", "US");
                api.CreateReport(sheet, Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null);
                // The order of the expansions matters. Expanding A2 (NETINCOME) inserts REVENUE
                // and EXPENSES at rows 3 and 4, which moves EXPENSES to A4. Expanding A4 then adds
                // SALARIES and RENT at rows 5 and 6.
                api.ExpandMember("A2");
                api.ExpandMember("A4");
                sheet.get_Range("B2:B6").Select();
                test(sheet);
            }
            finally
            {
                api.CloseConnection(Finance);
                book.Close(false);
            }
        }

        /// <summary>
        /// The fill delegate gets the dialog the button opens, and its return is the dialog result.
        /// </summary>
        private void Run(string button, Func<Form, DialogResult> fill) =>
            SubmitDataTests.Answering(() => _addIn.Connect.RibbonOnAction(new RibbonControl(button)), fill);

        /// <summary>
        /// Rounding to six places absorbs floating-point error from the divisions in the spread and
        /// weight functions.
        /// </summary>
        private static double At(Excel.Worksheet sheet, string cell) => Math.Round(Convert.ToDouble(sheet.get_Range(cell).Value2), 6);

        [Fact]
        public void ASpreadByWeightsGivesEachInputCellTheShareOfTheWeightBesideIt()
        {
            OnRows(sheet =>
            {
                // The weights in H2 to H6 are 10, 20, 30, 40 and 50.
                for (int row = 2; row <= 6; row++)
                    sheet.get_Range("H" + row).Value2 = 10d * (row - 1);
                Run("SpreadButton", form =>
                {
                    ((SpreadForm)form).SourceValue = 110;
                    ((SpreadForm)form).Weights = sheet.get_Range("H2:H6");
                    return DialogResult.OK;
                });
                // The input cells B3, B5 and B6 weigh 20, 40 and 50, which sum to 110. Spreading
                // 110 gives 110×20/110 = 20, then 40 and 50. The parent B2 keeps its 1800.
                Assert.Equal(1800d, sheet.get_Range("B2").Value2);
                Assert.Equal(20d, At(sheet, "B3"));
                Assert.Equal(40d, At(sheet, "B5"));
                Assert.Equal(50d, At(sheet, "B6"));
            });
        }

        [Fact]
        public void ATrendByPercentageGrowsFromOneInputCellToTheNext()
        {
            OnRows(sheet =>
            {
                Run("TrendButton", form =>
                {
                    ((TrendForm)form).SourceValue = 100;
                    ((TrendForm)form).IncreaseValue = 10;
                    return DialogResult.OK;
                });
                // Starting from 100 at 10 percent, each input cell grows from the one before: 100,
                // then 110, then 121.
                Assert.Equal(new[] { 100d, 110d, 121d }, new[] { At(sheet, "B3"), At(sheet, "B5"), At(sheet, "B6") });
            });
        }

        [Fact]
        public void AWeightSharesTheIncreasedTotalInProportionToTheValues()
        {
            OnRows(sheet =>
            {
                sheet.get_Range("B3").Value2 = 10d;
                sheet.get_Range("B5").Value2 = 30d;
                sheet.get_Range("B6").Value2 = 60d;
                Run("WeightButton", form =>
                {
                    ((WeightForm)form).IncreaseType = "Percentage";
                    ((WeightForm)form).IncreaseValue = 50;
                    return DialogResult.OK;
                });
                // 10, 30 and 60 sum to 100. A 50 percent increase makes 150, shared as 10/100×150
                // = 15, then 45 and 90.
                Assert.Equal(new[] { 15d, 45d, 90d }, new[] { At(sheet, "B3"), At(sheet, "B5"), At(sheet, "B6") });
            });
        }

        [Fact]
        public void DisaggregatingAParentCellGoesOnToItsWarning()
        {
            OnRows(sheet =>
            {
                sheet.get_Range("B2").Value2 = 900d;
                // Only the parent cell B2 is selected, so the first form the button shows is a
                // warning and not the disaggregate dialog. Cancel ends the action there.
                sheet.get_Range("B2").Select();
                Form shown = null;
                Run("DisaggregateButton", form =>
                {
                    shown = form;
                    return DialogResult.Cancel;
                });
                Assert.IsType<FPMXLClient.Common.UserPreferenceAutoHideMessageBox>(shown);
            });
        }
    }
}
