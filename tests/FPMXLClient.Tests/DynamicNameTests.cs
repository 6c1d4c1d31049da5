/*
 * Sets dynamic names on a report anchored at E10, refreshes through the ribbon and reads the
 * member cells: the row members show the Account ID property, and the Time header, given a
 * property that does not exist, keeps its usual caption.
 */
using Microsoft.Office.Core;
using Xunit;

namespace FPMXLClient.Tests
{
    // The report API's dynamic name: a property of a dimension that the report's members show at the next refresh.
    [Collection("AddIn")]
    public class DynamicNameTests
    {
        private readonly AddInFixture _addIn;

        public DynamicNameTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        [Fact]
        public void SetDynamicNameShowsTheDimensionsMembersByThePropertyAtTheNextRefresh()
        {
            ReportCommandsTests.WithSheet(_addIn, sheet =>
            {
                // Anchored at E10, the report puts its row members in column E from E11 down and
                // its column members in row 10 from F10 across; these are the two cells checked
                // below.
                Api.CreateReport(sheet, ReportCommandsTests.Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, sheet.get_Range("E10"));
                Api.SetDynamicName(sheet, "000", "Account", "ID");
                // The F10 check expects "Q1 2024" and not an error, so an unknown property leaves
                // the member's display as it was.
                Api.SetDynamicName(sheet, "000", "Time", "NOSUCHPROP");
                _addIn.Connect.RibbonOnAction(new RibbonControl("RefreshDefaultButton"));

                Assert.Equal("NETINCOME", (string)sheet.get_Range("E11").Value2);
                Assert.Equal("Q1 2024", (string)sheet.get_Range("F10").Value2);
            });
        }
    }
}
