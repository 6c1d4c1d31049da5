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

        private static string Definition(int columnMembers, int rowMembers) =>
            "<ReportDefinition><reportAxes>" + Axis("Time", columnMembers) + Axis("Account", rowMembers) + "</reportAxes></ReportDefinition>";

        private static string Axis(string dimension, int members) =>
            "<ReportAxis><dimensions><Dimension><name>" + dimension + "</name><members>" + string.Concat(System.Linq.Enumerable.Repeat("<Member/>", members)) +
            "</members></Dimension></dimensions></ReportAxis>";

        // Rows follow the row axis (its members under the column header), columns the column axis (its members right of the row header).
        [Fact]
        public void TheRangeGrowsWithTheMembersOfEachAxis()
        {
            var automation = Assert.IsAssignableFrom<EPMAddInOOAutomation>(_addIn.ComAddIn.Object);

            Assert.Equal("A1:C3", automation.GetReportRangeFromDefinition(Definition(1, 1), null));
            Assert.Equal("A1:C5", automation.GetReportRangeFromDefinition(Definition(1, 3), null));
            Assert.Equal("A1:D3", automation.GetReportRangeFromDefinition(Definition(2, 1), null));
        }
    }
}
