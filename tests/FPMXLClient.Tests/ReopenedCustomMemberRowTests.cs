using System.Linq;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // A saved workbook opened before the logon: the report of its active sheet is made again with the custom member
    // of its rows (it was left out, the row kept the value it was saved with).
    [Collection("AddIn")]
    public class ReopenedCustomMemberRowTests
    {
        private readonly AddInFixture _addIn;

        public ReopenedCustomMemberRowTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        // A new book whose report (context US) shows EXPENSES expanded (SALARIES B3, RENT B4) and the custom member LM1 (B5,
        // =B3*2), logged off; the body runs on it saved and opened again.
        internal static void ReopenedWithCustomMemberRow(AddInFixture addIn, System.Action<Excel.Worksheet> body)
        {
            var api = Assert.IsAssignableFrom<EPMAddInAutomation>(addIn.ComAddIn.Object);
            var book = NewWorkbook(addIn.App);
            try
            {
                api.SilentConnect(Finance, "admin", "sample-admin");
                api.SetContextMember(Finance, "Entity", "US");
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                api.SetSheetOption(sheet, (int)AutoConnection.SheetOptionType.ActiveLocalMemberRecognition, true);
                api.CreateReport(sheet, Finance, "Costs", "2024.Q1", 0, "EXPENSES", 0, null);
                api.ExpandMember("A2");
                sheet.get_Range("B5").Select();
                sheet.get_Range("B5").Formula = "=B3*2";
                Assert.Equal(true, addIn.App.Run("ConvertToCustomMember"));
                api.Logoff();
                OptionsInFileTests.Reopened(addIn.App, book, (opened, reopened) => body(reopened));
            }
            finally
            {
                api.Logoff();
            }
        }

        [Fact]
        public void TheActiveSheetsReportHasItsCustomMemberWhenTheLogonFollowsTheOpening()
        {
            ReopenedWithCustomMemberRow(_addIn, reopened =>
            {
                Api.SilentConnect(Finance, "admin", "sample-admin");
                Api.SetContextMember(Finance, "Entity", "FR");
                Api.RefreshActiveSheet();
                Assert.Equal("[Account].[PARENTH1].[LM1]", Api.GetRowAxisMembers(reopened, "000").Last());
                Assert.Equal(0d, reopened.get_Range("B5").Value2);
            });
        }
    }
}
