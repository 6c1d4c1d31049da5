/*
 * Checks that collapsing a member while FPMXlGlobals.CollapseWithoutQueryingServer is on keeps the
 * figures the report already showed, even after a second workbook has submitted a different
 * revenue to the server. The switch is static, so the outer finally must turn it off again, and it
 * also closes every open workbook unsaved. The inner finally writes revenue 1200 back and submits
 * it before the connection closes.
 */
using System.Linq;
using FPMXLClient.Common;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // A collapse with the add-in's switch CollapseWithoutQueryingServer on: the report is rewritten from the values it had.
    [Collection("AddIn")]
    public class CollapseWithoutServerTests
    {
        private readonly AddInFixture _addIn;

        public CollapseWithoutServerTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        /// <summary>
        /// Casts the automation object directly, so a wrong type fails with an InvalidCastException
        /// rather than an xUnit assertion.
        /// </summary>
        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        [Fact]
        public void ACollapseWithTheSwitchOnShowsTheCollapsedReportWithoutReadingTheServer()
        {
            var book = DialogPlay.NewWorkbook(_addIn.App);
            var sheet = (Excel.Worksheet)book.ActiveSheet;
            // Set before any report exists, so the collapse below takes the path that does not
            // query the server.
            FPMXlGlobals.CollapseWithoutQueryingServer = true;
            try
            {
                DialogPlay.Connected(Api, () =>
                {
                    Api.SetContextMember(DialogPlay.Finance, "Entity", "US");
                    Api.CreateReport(sheet, DialogPlay.Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null);
                    sheet.get_Range("A2").Select();
                    // Expanding A2 adds child rows under it, and B2 then shows 1800, the figure
                    // the collapse must keep.
                    Api.ExpandMember("A2");
                    Assert.Equal(1800d, sheet.get_Range("B2").Value2);

                    // Another book submits a new revenue, which a read of the server would bring in.
                    var other = (Excel.Worksheet)DialogPlay.NewWorkbook(_addIn.App).ActiveSheet;
                    Api.CreateReport(other, DialogPlay.Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null);
                    // ExpandMember gets only an address, so it acts on the active workbook, which
                    // NewWorkbook has made the other one; book.Activate below brings the first
                    // book back for the collapse.
                    Api.ExpandMember("A2");
                    other.get_Range("B3").Value = 2500d;
                    Api.SubmitWorkSheet(other);
                    book.Activate();

                    try
                    {
                        // Moving the selection away from A2 shows that the collapse follows the
                        // address it is given, not the selected cell.
                        sheet.get_Range("Z50").Select();
                        Api.CollapseMember("A2");
                        // B2 stays 1800 and does not pick up the 2500 just submitted, so the
                        // server was not read; A3 and B3 being empty shows the child rows were
                        // removed.
                        Assert.Equal(1800d, sheet.get_Range("B2").Value2);
                        Assert.Null(sheet.get_Range("A3").Value2);
                        Assert.Null(sheet.get_Range("B3").Value2);
                    }
                    finally
                    {
                        // The server keeps its revenue for the other tests.
                        other.get_Range("B3").Value = 1200d;
                        Api.SubmitWorkSheet(other);
                    }
                });
            }
            finally
            {
                FPMXlGlobals.CollapseWithoutQueryingServer = false;
                // Null entries are skipped, and both books close without saving.
                _addIn.App.Workbooks.Cast<Excel.Workbook>().Where(b => b != null).ToList().ForEach(b => b.Close(false));
            }
        }
    }
}
