using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // A member formula beside a report of the local server's Finance model that takes its member from a cell follows that
    // cell: a change of it rescans the report, so the refresh lays out the member the cell names now.
    [Collection("AddIn")]
    public class CellReferenceMemberTests
    {
        private readonly AddInFixture _addIn;

        public CellReferenceMemberTests(AddInFixture addIn) => _addIn = addIn;

        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        [Fact]
        public void AChangeOfTheReferencedCellChangesTheMemberAtTheRefresh()
        {
            const string finance = DialogPlay.Finance;
            var book = _addIn.App.Workbooks.Add();
            Api.SilentConnect(finance, "admin", "sample-admin");
            try
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                Api.CreateReport(sheet, finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null);
                sheet.get_Range("H1").Value = "REVENUE";
                sheet.get_Range("A3").Value = "=EPMOlapMember(H1,\"\",\"\",\"\",\"000\")";
                Api.RefreshActiveSheet();
                sheet.get_Range("H1").Value = "SALARIES";
                sheet.get_Range("H1").Value = "FR"; // of another dimension: the edit is undone
                Api.RefreshActiveSheet();
                Assert.Equal("SALARIES", sheet.get_Range("H1").Value2);
                Assert.Equal(new[] { "[Account].[PARENTH1].[NETINCOME]", "[Account].[PARENTH1].[SALARIES]" }, Api.GetRowAxisMembers(sheet, "000"));
            }
            finally
            {
                Api.CloseConnection(finance);
                book.Close(false);
            }
        }

        // A collapse leaves out the report's old rows (they came back from the sheet) and keeps the row's cell.
        [Fact]
        public void ACollapseGivesTheRowsOfATypedMemberAndTheRowStillFollowsItsCell()
        {
            var sheet = (Excel.Worksheet)DialogPlay.NewWorkbook(_addIn.App).ActiveSheet;
            DialogPlay.Connected(Api, () =>
            {
                Api.CreateReport(sheet, DialogPlay.Finance, "Opex", "2024.Q1", 0, "EXPENSES", 0, null);
                Api.ExpandMember("A2");
                sheet.get_Range("K1").Value = "REVENUE";
                sheet.get_Range("A5").Value = "=EPMOlapMember(K1,\"\",\"\",\"\",\"000\")";
                Api.RefreshActiveSheet();
                sheet.get_Range("A2").Select();
                Api.CollapseMember("A2");
                Assert.Equal(new[] { "[Account].[PARENTH1].[EXPENSES]", "[Account].[PARENTH1].[REVENUE]" }, Api.GetRowAxisMembers(sheet, "000"));
                sheet.get_Range("K1").Value = "NETINCOME";
                Api.RefreshActiveSheet();
                Assert.Equal(new[] { "[Account].[PARENTH1].[EXPENSES]", "[Account].[PARENTH1].[NETINCOME]" }, Api.GetRowAxisMembers(sheet, "000"));
            });
            ((Excel.Workbook)sheet.Parent).Close(false);
        }

        // The workbook keeps the report, and its row still follows the cell once reopened, logged on and refreshed.
        [Fact]
        public void AReopenedReportsMemberStillFollowsItsCell()
        {
            const string finance = DialogPlay.Finance;
            var book = DialogPlay.NewWorkbook(_addIn.App);
            try
            {
                Api.SilentConnect(finance, "admin", "sample-admin");
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                Api.CreateReport(sheet, finance, "Costs", "2024.Q1", 0, "EXPENSES", 0, null);
                sheet.get_Range("K1").Value = "RENT";
                sheet.get_Range("A3").Value = "=EPMOlapMember(K1,\"\",\"\",\"\",\"000\")";
                Api.RefreshActiveSheet();
                Api.Logoff();
                OptionsInFileTests.Reopened(_addIn.App, book, (opened, reopened) =>
                {
                    Api.SilentConnect(finance, "admin", "sample-admin");
                    Api.RefreshActiveSheet();
                    reopened.get_Range("K1").Value = "SALARIES";
                    Api.RefreshActiveSheet();
                    Assert.Equal(new[] { "[Account].[PARENTH1].[EXPENSES]", "[Account].[PARENTH1].[SALARIES]" }, Api.GetRowAxisMembers(reopened, "000"));
                });
            }
            finally
            {
                Api.Logoff();
            }
        }
    }
}
