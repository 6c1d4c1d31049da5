using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // Insert EPMMemberID into formulas: with the user option on, each reference of an EV formula to a member cell of a
    // report gets wrapped in EPMMemberID; text in quotes and references to other cells stay.
    [Collection("AddIn")]
    public class MemberIdFormulaTests
    {
        private const string Finance = "Class=BPC10MS;AppSetName=SAMPLE;Application=Finance;ServerUrl=local";
        private readonly AddInFixture _addIn;

        public MemberIdFormulaTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        [Fact]
        public void TheReferencesOfAnEvFormulaToMemberCellsAreWrappedInEPMMemberID()
        {
            var api = (EPMAddInAutomation)_addIn.ComAddIn.Object;
            var book = _addIn.App.Workbooks.Add();
            api.SilentConnect(Finance, "admin", "sample-admin");
            try
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                api.CreateReport(sheet, Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null);
                sheet.get_Range("D5").Formula = "=EVGET(\"Finance\",A2,\"B1\",B1,Z9)";
                api.SetUserOption("UseEPMMemberIDInEVFomulas", true);
                _addIn.Connect.RibbonOnAction(new RibbonControl("InsertEPMMemberIDInEPMFomulas"));
                Assert.Equal("=EVGET(\"Finance\",EPMMemberID(A2),\"B1\",EPMMemberID(B1),Z9)", sheet.get_Range("D5").Formula);
            }
            finally
            {
                api.SetUserOption("UseEPMMemberIDInEVFomulas", false);
                api.CloseConnection(Finance);
                book.Close(false);
            }
        }
    }
}
