/*
 * These tests put a Headcount report beside a Finance report on one sheet and close Headcount's
 * connection. They then change cells of both reports and submit or refresh. Server values are read
 * and written directly through LocalServer.Instance, using dictionaries of dimension members. The
 * finally blocks set back the values a test could change, so the local server starts the same for
 * the next test. ReportConnectionStateTests.ClickAnswering presses a ribbon button and returns the
 * texts the add-in showed, which the tests compare as messages.
 */
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Common.Extensions;
using FPMXLClient.Connection;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // A submit of a sheet with a Finance and a Headcount report, Headcount's connection closed: Finance's value is sent (and
    // no longer offered), Headcount's is refused as not open in its result and sent after a new logon.
    // The Finance report is SubmitDataTests' (B3 the input cell of REVENUE, US, 2024.Q2); F11 is Headcount's US, 2024.TOTAL.
    // With the Headcount report first (B2) and Finance's after it (F11: RENT, US, 2024.Q1), a refresh reads Finance's and tells
    // once that Headcount's connection is not open (a workbook refresh reads a Finance report on a sheet after it too); a submit
    // and refresh shows the result and offers again Headcount's value only.
    [Collection("AddIn")]
    public class OneConnectionClosedSubmitTests
    {
        private const string Headcount = "Class=BPC10MS;AppSetName=SAMPLE;Application=Headcount;ServerUrl=local";
        private static readonly Dictionary<string, string> Us = new Dictionary<string, string> { { "Entity", "US" }, { "Time", "2024.TOTAL" } };
        private readonly AddInFixture _addIn;

        public OneConnectionClosedSubmitTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        [Fact]
        public void TheOpenConnectionsReportIsSentAndTheClosedOnesRefusedAsNotOpen()
        {
            SubmitDataTests.WithInputCell(_addIn, sheet =>
            {
                Api.SilentConnect(Headcount, "admin", "sample-admin");
                try
                {
                    // E10 anchors the Headcount report so it does not overlap the Finance input
                    // report; its data cell is then F11.
                    Assert.Equal("001", Api.CreateReport(sheet, Headcount, "HC US", "2024.TOTAL", 0, "US", 0, sheet.get_Range("E10")));
                    // Closing the connection after the report is created leaves a report whose
                    // connection exists but is not open.
                    Api.CloseConnection(Headcount);
                    sheet.get_Range("B3").Value2 = 1500d;
                    sheet.get_Range("F11").Value2 = 44d;

                    // Single fails unless exactly one result belongs to Headcount and that result
                    // carries exactly one message.
                    var results = Api.SubmitWorkSheet(sheet).Cast<SubmitResult>().ToList();
                    Assert.Equal(1500m, SubmitDataTests.Kept());
                    Assert.Equal("The connection local - SAMPLE - Headcount is not open.", results.Single(r => r.Model == "Headcount").Messages.Single());
                    // Example: two changed values, one of them sent, leave a count of 1 still to
                    // submit.
                    Assert.Equal(1, Api.GetReportsDataCountToSubmit(sheet));

                    Api.SilentConnect(Headcount, "admin", "sample-admin");
                    Api.SubmitWorkSheet(sheet);
                    Assert.Equal(44m, LocalServer.Instance.GetValue("SAMPLE", "Headcount", Us));
                }
                finally
                {
                    // 42 is written back even if the test fails before the second submit.
                    LocalServer.Instance.SetValue("SAMPLE", "Headcount", Us, 42m);
                    Api.CloseConnection(Headcount);
                }
            });
        }

        private static readonly Dictionary<string, string> Rent = new Dictionary<string, string> { { "Account", "RENT" }, { "Entity", "US" }, { "Time", "2024.Q1" }, { "Category", "ACTUAL" } };

        /// <summary>
        /// Both connections are opened and Headcount is closed before the body runs, so each caller
        /// starts with a report whose connection is not open ahead of one whose connection is.
        /// </summary>
        private void WithHeadcountThenFinance(System.Action<Excel.Worksheet> test)
        {
            var book = _addIn.App.Workbooks.Add();
            Api.SilentConnect(Headcount, "admin", "sample-admin");
            Api.SilentConnect(LogonTests.Finance, "admin", "sample-admin");
            try
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                // Selecting US makes the Finance report read the RENT cell that the Rent
                // dictionary addresses.
                Api.SetContextMember(LogonTests.Finance, "Entity", "US");
                Api.CreateReport(sheet, Headcount, "HC US", "2024.TOTAL", 0, "US", 0, null);
                Api.CreateReport(sheet, LogonTests.Finance, "Rent US", "2024.Q1", 0, "RENT", 0, sheet.get_Range("E10"));
                Api.CloseConnection(Headcount);
                test(sheet);
            }
            finally
            {
                // Resetting rent to 100 undoes a submitted F11; 100 is the value the refresh tests
                // expect.
                LocalServer.Instance.SetValue("SAMPLE", "Finance", Rent, 100m);
                Api.CloseConnection(LogonTests.Finance);
                book.Close(false);
            }
        }

        [Fact]
        public void ARefreshReadsTheReportAfterTheClosedOneAndTellsOfItOnce()
        {
            WithHeadcountThenFinance(sheet =>
            {
                sheet.get_Range("B2").Value2 = 7d;
                sheet.get_Range("F11").Value2 = 999d;
                // The one-element array shows the not-open message came once, not once per report.
                Assert.Equal(new[] { "The connection local - SAMPLE - Headcount is not open." }, ReportConnectionStateTests.ClickAnswering(_addIn, "RefreshDefaultButton"));
                Assert.Equal(100d, sheet.get_Range("F11").Value2);
                // B2 keeps its typed 7 because Headcount's report is not read, while F11 back at
                // 100 shows Finance's report was read.
                Assert.Equal(7d, sheet.get_Range("B2").Value2);
            });
        }

        [Fact]
        public void AWorkbookRefreshReadsTheSheetAfterTheClosedOnesSheet()
        {
            WithHeadcountThenFinance(sheet =>
            {
                // The second sheet comes after the first, so the workbook refresh must go past the
                // closed report's sheet to read it.
                var second = (Excel.Worksheet)((Excel.Workbook)sheet.Parent).Worksheets.Add(After: sheet);
                Api.CreateReport(second, LogonTests.Finance, "Rent US", "2024.Q1", 0, "RENT", 0, null);
                second.get_Range("B2").Value2 = 999d;
                Assert.Equal(new[] { "The connection local - SAMPLE - Headcount is not open." }, ReportConnectionStateTests.ClickAnswering(_addIn, "ResfreshWorkbook"));
                Assert.Equal(100d, second.get_Range("B2").Value2);
            });
        }

        [Fact]
        public void ASubmitAndRefreshShowsTheResultAndOffersAgainTheClosedOnesValueOnly()
        {
            WithHeadcountThenFinance(sheet =>
            {
                sheet.get_Range("B2").Value2 = 21d;
                sheet.get_Range("F11").Value2 = 905d;
                // The confirmation counts one value for each model, so the closed connection's
                // value is still offered in the prompt.
                Assert.Equal(new[] { "Save 1 value(s) to Headcount, 1 value(s) to Finance?", "Save Data" }, ReportConnectionStateTests.ClickAnswering(_addIn, "SubmitAndRefreshSheetDataButton"));
                Assert.Equal(905m, LocalServer.Instance.GetValue("SAMPLE", "Finance", Rent));
                // Finance's 905 reached the server; the one value still to submit is Headcount's
                // 21.
                Assert.Equal(1, Api.GetReportsDataCountToSubmit(sheet));
            });
        }
    }
}
