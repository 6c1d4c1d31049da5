/*
 * Tests when report cells count as input cells. It does this by reading the ribbon's enabled
 * states, submitting through the automation API, and checking what the local server kept. Some
 * facts connect on their own and close the connection and book in finally. Others use helpers from
 * SubmitDataTests and PlanningFunctionTests that hand over a prepared sheet. Within each fact, the
 * context and sheet options are set before the refresh or submit, and a refresh after a submit
 * makes the cell show the stored value.
 */
using System;
using System.Windows.Forms;
using FPMXLClient.ProxyWrappers;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // Input-ready cells: a cell takes input only when every member it stands on (row, column, page and context) is a base
    // member; the ribbon's submit and planning buttons follow a report of input cells; a weight shares over those cells.
    [Collection("AddIn")]
    public class InputReadyTests
    {
        private const string Finance = "Class=BPC10MS;AppSetName=SAMPLE;Application=Finance;ServerUrl=local";
        private readonly AddInFixture _addIn;

        public InputReadyTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        /// <summary>
        /// Calls the ribbon's enablement callback directly, which gives the state the button would
        /// show for the current selection.
        /// </summary>
        private bool Enabled(string id) => _addIn.Connect.RibbonGetEnabled(new RibbonControl(id));

        [Fact]
        public void TheSubmitAndPlanningButtonsEnableOnAReportOfInputCellsOnly()
        {
            var book = _addIn.App.Workbooks.Add();
            Api.SilentConnect(Finance, "admin", "sample-admin");
            try
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                Api.SetContextMember(Finance, "Entity", "US");
                Api.CreateReport(sheet, Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null);
                sheet.get_Range("B2").Select();
                // Before the expand the report holds only the NETINCOME parent in A2, so its data
                // cell B2 is no input cell and neither button may enable.
                Assert.False(Enabled("SubmitSheetDataButton") || Enabled("WeightButton"));
                Api.ExpandMember("A2");
                sheet.get_Range("B3").Select();
                // After expanding A2, B3 is the data cell of a row below it, under context US, and
                // every submit and planning button checked is expected to enable.
                Assert.True(Enabled("SubmitSheetDataButton") && Enabled("SubmitWorkbookDataButton") && Enabled("WeightButton"));
            }
            finally
            {
                Api.CloseConnection(Finance);
                book.Close(false);
            }
        }

        // A local member's cell, typed over, is not sent (its missing server code stopped the submit half-way).
        [Fact]
        public void ALocalMembersCellTypedOverIsNotSentAndTheOtherCellsAre()
        {
            SubmitDataTests.WithInputCell(_addIn, sheet =>
            {
                // With local member recognition on, the formula row B5 counts as a local member;
                // typing 5000 over it must not be sent, leaving B3 as the single cell submitted,
                // so SubmitCount is 1 and the server keeps 250.
                Api.SetSheetOption(sheet, (int)AutoConnection.SheetOptionType.ActiveLocalMemberRecognition, true);
                sheet.get_Range("B5").Formula = "=B3+B4";
                sheet.get_Range("B3").Value2 = 250d;
                sheet.get_Range("B5").Value2 = 5000d;
                Assert.Equal(1, Assert.IsType<FPMXLClient.Common.Extensions.SubmitResult>(Assert.Single(Api.SubmitWorkSheet(sheet))).SubmitCount);
                Assert.Equal(250m, SubmitDataTests.Kept());
            });
        }

        [Fact]
        public void ACellUnderTheParentContextWorldIsNotSentAndUnderUsItIs()
        {
            SubmitDataTests.WithInputCell(_addIn, sheet =>
            {
                Api.SetContextMember(Finance, "Entity", "WORLD");
                Api.RefreshActiveSheet();
                sheet.get_Range("B3").Value2 = 2500d;
                // Under the parent WORLD, refreshed in, no cell of the report may be sent, so the
                // count stays 0 even though B3 was typed over.
                Assert.Equal(0, Api.GetReportsDataCountToSubmit(sheet));
                Api.SetContextMember(Finance, "Entity", "US");
                // The context moves to US with no refresh in between, and the typed 2500 is sent
                // under US; the refresh after it reads 2500 back from the server.
                Assert.Single(Api.SubmitWorkSheet(sheet));
                Api.RefreshActiveSheet();
                Assert.Equal(2500d, sheet.get_Range("B3").Value2);
                Assert.Equal(2500m, SubmitDataTests.Kept());
            });
        }

        // src edits a report through a copy that replaces it; the copy's cells take their input state from its own axes.
        [Fact]
        public void ARowThatAnApiCallAddsTakesInputAndIsSent()
        {
            var book = _addIn.App.Workbooks.Add();
            Api.SilentConnect(Finance, "admin", "sample-admin");
            try
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                Api.SetContextMember(Finance, "Entity", "US");
                Api.CreateReport(sheet, Finance, "Sal", "2024.Q2", 0, "SALARIES", 0, null);
                // The row added by the API call is expected to take its input state from the
                // report's own axes; after the refresh, B3 is typed over and counted as one
                // submitted cell.
                Api.AddMemberToRowAxis(sheet, "000", "RENT", 0);
                Api.RefreshActiveSheet();
                sheet.get_Range("B3").Value2 = 150d;
                Assert.Equal(1, Assert.IsType<FPMXLClient.Common.Extensions.SubmitResult>(Assert.Single(Api.SubmitWorkSheet(sheet))).SubmitCount);
                Api.RefreshActiveSheet();
                Assert.Equal(150d, sheet.get_Range("B3").Value2);
            }
            finally
            {
                // Writes null for RENT, US, 2024.Q2, ACTUAL so that the 150 sent here does not
                // reach later tests.
                FPMXLClient.Connection.LocalServer.Instance.SetValue("SAMPLE", "Finance", new System.Collections.Generic.Dictionary<string, string>
                {
                    { "Account", "RENT" }, { "Entity", "US" }, { "Time", "2024.Q2" }, { "Category", "ACTUAL" },
                }, null);
                Api.CloseConnection(Finance);
                book.Close(false);
            }
        }

        [Fact]
        public void AWeightSharesItsTotalOverTheBaseMembersAlone()
        {
            PlanningFunctionTests.OnRows(_addIn, sheet =>
            {
                SubmitDataTests.Answering(() => _addIn.Connect.RibbonOnAction(new RibbonControl("WeightButton")), form =>
                {
                    ((WeightForm)form).StartValue = 500;
                    return DialogResult.OK;
                });
                double Value(string cell) => Convert.ToDouble(sheet.get_Range(cell).Value2);
                Assert.Equal(500d, Math.Round(Value("B3") + Value("B5") + Value("B6"), 6));
                // B3, B5 and B6 are the base rows sharing the 500, and rounding to six places
                // absorbs floating error; B3 takes 500 × 1200 / 1800 ≈ 333.333333.
                Assert.Equal(Math.Round(500d * 1200 / 1800, 6), Math.Round(Value("B3"), 6));
            });
        }
    }
}
