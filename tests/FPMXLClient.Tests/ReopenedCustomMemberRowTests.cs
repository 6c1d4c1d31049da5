using System.Linq;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // A saved workbook opened before the logon (issue 72): the report of its active sheet is made again with the custom member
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

        [Fact]
        public void TheActiveSheetsReportHasItsCustomMemberWhenTheLogonFollowsTheOpening()
        {
            var book = NewWorkbook(_addIn.App);
            try
            {
                Api.SilentConnect(Finance, "admin", "sample-admin");
                Api.SetContextMember(Finance, "Entity", "US");
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                Api.SetSheetOption(sheet, (int)AutoConnection.SheetOptionType.ActiveLocalMemberRecognition, true);
                Api.CreateReport(sheet, Finance, "Costs", "2024.Q1", 0, "EXPENSES", 0, null);
                Api.ExpandMember("A2");
                sheet.get_Range("B5").Select();
                sheet.get_Range("B5").Formula = "=B3*2";
                Assert.Equal(true, _addIn.App.Run("ConvertToCustomMember"));
                Api.Logoff();

                OptionsInFileTests.Reopened(_addIn.App, book, (opened, reopened) =>
                {
                    Api.SilentConnect(Finance, "admin", "sample-admin");
                    Api.SetContextMember(Finance, "Entity", "FR");
                    Api.RefreshActiveSheet();
                    Assert.Equal("[Account].[PARENTH1].[LM1]", Api.GetRowAxisMembers(reopened, "000").Last());
                    Assert.Equal(0d, reopened.get_Range("B5").Value2);
                });
            }
            finally
            {
                Api.Logoff();
            }
        }
    }
}
