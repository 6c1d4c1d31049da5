/*
 * Three tests cover the default report, the last refresh time and undoing a keep. They share
 * WithSheet and the Finance connection string, which other test classes also use. WithSheet adds a
 * workbook, connects with SilentConnect, runs the test on its active sheet, and in finally closes
 * the connection and then closes the book without saving.
 */
using System;
using System.Globalization;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // The default report, the last refresh time and the undo of a keep, on a sheet of a new workbook after a scripted
    // connect to the local server; each test closes both.
    [Collection("AddIn")]
    public class ReportCommandsTests
    {
        /// <summary>
        /// Connection string of the local server's Finance model, used by this class and by other
        /// test classes through static imports.
        /// </summary>
        internal const string Finance = "Class=BPC10MS;AppSetName=SAMPLE;Application=Finance;ServerUrl=local";

        private readonly AddInFixture _addIn;

        public ReportCommandsTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        private void WithSheet(Action<Excel.Worksheet> test) => WithSheet(_addIn, test);

        // Runs the test with the sheet of a new workbook, connected to Finance; closes both.
        internal static void WithSheet(AddInFixture addIn, Action<Excel.Worksheet> test)
        {
            var api = (EPMAddInAutomation)addIn.ComAddIn.Object;
            var book = addIn.App.Workbooks.Add();
            // The connection is opened after the book is added and before the try, so the finally
            // block only runs once both exist.
            api.SilentConnect(Finance, "admin", "sample-admin");
            try
            {
                test((Excel.Worksheet)book.ActiveSheet);
            }
            finally
            {
                api.CloseConnection(Finance);
                book.Close(false);
            }
        }

        [Fact]
        public void TheDefaultReportIsMadeOnAnEmptySheetAndTheNextOneBelowTheReports()
        {
            WithSheet(sheet =>
            {
                Api.ExecuteDefaultReport();
                Api.ExecuteDefaultReport();

                // The second default report gets the name "001". Its member formulas, which end
                // with "001", show that it starts lower down: the column member is at B5 and the
                // first row member at A6.
                Assert.Equal(new[] { "000", "001" }, Api.GetAllReportNames(sheet));
                Assert.Equal("=EPMOlapMember(\"[Account].[PARENTH1].[NETINCOME]\",\"\",\"Net income\",\"\",\"001\")", sheet.get_Range("A6").Formula);
                Assert.Equal("=EPMOlapMember(\"[Time].[PARENTH1].[2024.TOTAL]\",\"\",\"Year 2024\",\"\",\"001\")", sheet.get_Range("B5").Formula);
            });
        }

        [Fact]
        public void TheLastRefreshTimeIsTheTimeOfTheSheetsLastRefresh()
        {
            WithSheet(sheet =>
            {
                // Before any refresh the sheet has no time, and the call returns an empty string.
                Assert.Equal(string.Empty, Api.GetLastRefreshTime(sheet, false));
                // The lower bound is moved back one second, so a time given to the whole second
                // can still fall inside the range.
                var before = DateTime.Now.AddSeconds(-1);
                Api.CreateReport(sheet, Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null);
                Api.RefreshActiveSheet();

                // The time comes back as text and is parsed with the current culture before the
                // range check.
                var refreshed = DateTime.Parse(Api.GetLastRefreshTime(sheet, false), CultureInfo.CurrentCulture);
                Assert.InRange(refreshed, before, DateTime.Now);
            });
        }

        [Fact]
        public void UndoAfterAKeepGivesTheRowsBack()
        {
            WithSheet(sheet =>
            {
                Api.CreateReport(sheet, Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null);
                Api.ExpandMember("A2");
                sheet.get_Range("A3").Select();
                // Once A2 is expanded, A3 holds a child row; Keep is applied to it through the
                // ribbon, and Undo restores the three rows listed below.
                _addIn.Connect.RibbonOnAction(new RibbonControl("KeepMemberButton"));
                _addIn.Connect.RibbonOnAction(new RibbonControl("UndoButton"));

                Assert.Equal(new[] { "[Account].[PARENTH1].[NETINCOME]", "[Account].[PARENTH1].[REVENUE]", "[Account].[PARENTH1].[EXPENSES]" }, Api.GetRowAxisMembers(sheet, "000"));
            });
        }
    }
}
