/*
 * Tests that a report keeps its display and sort settings across a closed connection and a new
 * logon. The test builds a report on RENT and adds SALARIES, sets Time to show IDs and adds a
 * descending sort on 2024.Q1. It then closes the connection, logs on again, sets the context and
 * refreshes. Finally it logs off and closes the workbook unsaved.
 */
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // A report made before its connection was closed keeps, after a new logon, the settings that its refresh reads (the
    // property its members show, its sort), as it keeps its members.
    [Collection("AddIn")]
    public class ReportSettingsAfterNewLogonTests
    {
        private readonly AddInFixture _addIn;

        public ReportSettingsAfterNewLogonTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        /// <summary>
        /// IsAssignableFrom both checks the type and returns the cast object, so a wrong type fails
        /// the test as an assertion rather than a cast exception.
        /// </summary>
        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        [Fact]
        public void AReportKeepsItsDynamicNamesAndItsSortAfterANewLogon()
        {
            var book = NewWorkbook(_addIn.App);
            try
            {
                Api.SilentConnect(Finance, "admin", "sample-admin");
                Api.SetContextMember(Finance, "Entity", "US");
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                Api.CreateReport(sheet, Finance, "Sal", "2024.Q1", 0, "RENT", 0, null);
                Api.AddMemberToRowAxis(sheet, "000", "SALARIES", 0);
                Api.SetDynamicName(sheet, "000", "Time", "ID");
                // The rows were added as RENT then SALARIES; the descending sort on 2024.Q1 is
                // what puts SALARIES first in the check below.
                var byQ1 = new SortingCriteria { Mode = (int)FPMXLClient.OlapUtilities.SORTING_MODE.DESCENDING, MemberNames = new[] { "[Time].[PARENTH1].[2024.Q1]" } };
                Api.SetSortingInfo(sheet, "000", new Sorting { Use = true, Criterias = new ISortingCriteria[] { byQ1 } });

                Api.CloseConnection(Finance);
                Api.SilentConnect(Finance, "admin", "sample-admin");
                Api.SetContextMember(Finance, "Entity", "US");
                Api.RefreshActiveSheet();

                // Because the dynamic name for Time is "ID", the column header B1 shows the ID
                // 2024.Q1 after the refresh.
                Assert.Equal("2024.Q1", (string)sheet.get_Range("B1").Value2);
                Assert.Equal(new[] { "[Account].[PARENTH1].[SALARIES]", "[Account].[PARENTH1].[RENT]" }, Api.GetRowAxisMembers(sheet, "000"));
            }
            finally
            {
                // Logoff runs in finally, so a failed assertion does not leave the session logged
                // on for the next test in the collection.
                Api.Logoff();
                book.Close(false);
            }
        }
    }
}
