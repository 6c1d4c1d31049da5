using Xunit;

namespace FPMXLClient.Tests
{
    [Collection("AddIn")]
    public class ReportRangeFromDefinitionTests
    {
        private readonly AddInFixture _addIn;

        public ReportRangeFromDefinitionTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        // A report of three rows under one column fills E10:F13; the range from its own definition adds a cell's margin.
        [Fact]
        public void TheRangeFromAReportsDefinitionIsTheReportsRange()
        {
            var api = (EPMAddInAutomation)_addIn.ComAddIn.Object;
            ReportCommandsTests.WithSheet(_addIn, sheet =>
            {
                api.CreateReport(sheet, ReportCommandsTests.Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, sheet.get_Range("E10"));
                api.ExpandMember("E11");

                string definition = api.GetReportDefinition(sheet, "000", false);
                Assert.Equal("E10:G14", ((EPMAddInOOAutomation)api).GetReportRangeFromDefinition(definition, sheet.get_Range("E10")));
            });
        }
    }
}
