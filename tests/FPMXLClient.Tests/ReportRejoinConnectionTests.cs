/*
 * Checks that reports keep working after their connection ends and a new logon takes place. The
 * theory ends the first connection either by CloseConnection or by Logoff, then logs on again with
 * another Entity context. A report made before the break is then refreshed, and a twin report is
 * created at E10 on the same sheet; the old report's B2 must equal the new report's F11. The test
 * runs once on a sheet that follows the connection's context and once on a sheet whose Entity is
 * locked. A further test moves a report to a model that is not logged on, expects a refusal, and
 * reads Headcount's data after logging on to it.
 */
using System;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // A report made before its connection was closed reads, after a new logon, the context of the connection opened then
    // (or its sheet's lock), as a report made then does; a report moved to a model not logged on reads it once it is.
    [Collection("AddIn")]
    public class ReportRejoinConnectionTests
    {
        private const string Headcount = "Class=BPC10MS;AppSetName=SAMPLE;Application=Headcount;ServerUrl=local";
        private readonly AddInFixture _addIn;

        public ReportRejoinConnectionTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        /// <summary>
        /// IsAssignableFrom fails the test with a message, instead of throwing
        /// InvalidCastException, and returns the object already cast.
        /// </summary>
        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        private static double Cell(Excel.Worksheet sheet, string cell) => Convert.ToDouble(sheet.get_Range(cell).Value2);

        /// <summary>
        /// A null target puts the data cell at B2; a target of "E10" puts it at F11.
        /// </summary>
        private void Revenue(Excel.Worksheet sheet, string at) => Api.CreateReport(sheet, Finance, "Revenue", "2024.Q1", 0, "REVENUE", 0, at == null ? null : sheet.get_Range(at));

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AReportMadeBeforeTheConnectionClosedReadsAsANewOneAfterANewLogon(bool closeConnection)
        {
            var book = NewWorkbook(_addIn.App);
            try
            {
                Api.SilentConnect(Finance, "admin", "sample-admin");
                // Under Entity US, REVENUE reads 1200.
                Api.SetContextMember(Finance, "Entity", "US");
                var free = (Excel.Worksheet)book.ActiveSheet;
                Revenue(free, null);
                Assert.Equal(1200d, Cell(free, "B2"));
                var locked = (Excel.Worksheet)book.Worksheets.Add(After: free);
                // Locks this sheet's Entity to FR. The call is accepted if it returns or if its
                // exception message holds "target of an invocation"; the 800 read next shows the
                // lock took effect.
                var stop = Record.Exception(() => Api.SetContextOptions(locked, Finance, "Entity", "FR"));
                Assert.True(stop == null || stop.Message.Contains("target of an invocation"), stop?.Message);
                Revenue(locked, null);
                Assert.Equal(800d, Cell(locked, "B2"));
                // Activating the first sheet makes it the one RefreshActiveSheet acts on.
                free.Activate();

                if (closeConnection)
                    Api.CloseConnection(Finance);
                else
                    Api.Logoff();
                Api.SilentConnect(Finance, "admin", "sample-admin");
                // WORLD reads 2000 where US read 1200, so an old report still using the first
                // context would show 1200 instead.
                Api.SetContextMember(Finance, "Entity", "WORLD");

                Api.RefreshActiveSheet();
                Revenue(free, "E10");
                // The refreshed old report (B2) and the report just made (F11) must show the same
                // value.
                Assert.Equal(Cell(free, "F11"), Cell(free, "B2"));
                Assert.Equal(2000d, Cell(free, "B2"));
                locked.Activate();
                Api.RefreshActiveSheet();
                Revenue(locked, "E10");
                Assert.Equal(Cell(locked, "F11"), Cell(locked, "B2"));
                // The locked sheet stays on FR after the new logon, so both of its reports read
                // 800.
                Assert.Equal(800d, Cell(locked, "B2"));
            }
            finally
            {
                Api.Logoff();
                book.Close(false);
            }
        }

        // A member taken from a cell still follows that cell after a new logon.
        [Fact]
        public void AMemberTakenFromACellFollowsItAfterANewLogon()
        {
            var book = NewWorkbook(_addIn.App);
            try
            {
                Api.SilentConnect(Finance, "admin", "sample-admin");
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                Api.CreateReport(sheet, Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null);
                sheet.get_Range("H1").Value = "REVENUE";
                // The member argument is a reference to H1, so the row follows whatever id H1
                // holds.
                sheet.get_Range("A3").Value = "=EPMOlapMember(H1,\"\",\"\",\"\",\"000\")";
                Api.RefreshActiveSheet();
                Api.Logoff();
                Api.SilentConnect(Finance, "admin", "sample-admin");
                Api.RefreshActiveSheet();

                // Changing H1 after the new logon and refreshing moves the row to SALARIES, so the
                // link to H1 survived the logoff.
                sheet.get_Range("H1").Value = "SALARIES";
                Api.RefreshActiveSheet();
                Assert.Equal(new[] { "[Account].[PARENTH1].[NETINCOME]", "[Account].[PARENTH1].[SALARIES]" }, Api.GetRowAxisMembers(sheet, "000"));
            }
            finally
            {
                Api.Logoff();
                book.Close(false);
            }
        }

        [Fact]
        public void AReportMovedToAModelNotLoggedOnReadsItOnceItIsLoggedOn()
        {
            var book = NewWorkbook(_addIn.App);
            try
            {
                Api.SilentConnect(Finance, "admin", "sample-admin");
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                Revenue(sheet, null);

                // The move is refused while Headcount is not logged on, and the message ends with
                // that model's name.
                var refused = Assert.ThrowsAny<Exception>(() => Api.ChangeReportConnection(sheet, "000", Headcount));
                Assert.EndsWith("Headcount is not open.", refused.Message);
                Api.SilentConnect(Headcount, "admin", "sample-admin");
                Api.RefreshActiveSheet();

                // After logging on to Headcount, a refresh shows Headcount's value of 59 in B2, so
                // the report was moved even though the call threw.
                Assert.Equal(59d, Cell(sheet, "B2"));
            }
            finally
            {
                Api.Logoff();
                book.Close(false);
            }
        }
    }
}
