using Xunit;
using static FPMXLClient.Tests.ReportCommandsTests;
using static FPMXLClient.Tests.RemovedTupleTests;

namespace FPMXLClient.Tests
{
    // After a tuple is taken off a report's rows or columns, a member left there can still be taken off by name.
    [Collection("AddIn")]
    public class RemovedTupleMemberTests
    {
        private readonly AddInFixture _addIn;

        public RemovedTupleMemberTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        // Rows SALARIES, RENT, REVENUE with RENT taken off, or columns 2024.Q1, 2024.Q2, 2024.TOTAL with 2024.Q2 taken off;
        // then the first is removed by name: the third is left alone.
        [Theory]
        [InlineData(true, "SALARIES", "RENT", "REVENUE", "[Account].[PARENTH1].[")]
        [InlineData(false, "2024.Q1", "2024.Q2", "2024.TOTAL", "[Time].[PARENTH1].[")]
        public void AMemberLeftAfterATupleWasTakenOffIsRemovedByName(bool rows, string first, string second, string third, string hierarchy)
        {
            var api = (EPMAddInAutomation)_addIn.ComAddIn.Object;
            WithSheet(_addIn, sheet =>
            {
                api.CreateReport(sheet, Finance, "Report", rows ? "2024.Q1" : first, 0, rows ? first : "REVENUE", 0, null);
                foreach (var member in new[] { second, third })
                {
                    if (rows)
                        api.AddMemberToRowAxis(sheet, "000", member, 0);
                    else
                        api.AddMemberToColumnAxis(sheet, "000", member, 0);
                }
                if (rows)
                {
                    api.RemoveRowTuple(sheet, "000", Members(hierarchy + second + "]"));
                    api.RemoveMemberFromRowAxis(sheet, "000", first, 0);
                }
                else
                {
                    api.RemoveColumnTuple(sheet, "000", Members(hierarchy + second + "]"));
                    api.RemoveMemberFromColumnAxis(sheet, "000", first, 0);
                }
                Assert.Equal(new[] { hierarchy + third + "]" }, rows ? api.GetRowAxisMembers(sheet, "000") : api.GetColumnAxisMembers(sheet, "000"));
            });
        }
    }
}
