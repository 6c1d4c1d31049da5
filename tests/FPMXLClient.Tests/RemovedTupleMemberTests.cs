using System;
using Xunit;
using static FPMXLClient.Tests.ReportCommandsTests;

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

        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        private static Array Members(params string[] names)
        {
            var array = Array.CreateInstance(typeof(string), new[] { names.Length }, new[] { 1 });
            for (int i = 0; i < names.Length; i++)
                array.SetValue(names[i], i + 1);
            return array;
        }

        [Fact]
        public void AMemberLeftAfterARowTupleWasTakenOffIsRemovedByName()
        {
            WithSheet(_addIn, sheet =>
            {
                Api.CreateReport(sheet, Finance, "Costs", "2024.Q1", 0, "SALARIES", 0, null);
                Api.AddMemberToRowAxis(sheet, "000", "RENT", 0);
                Api.AddMemberToRowAxis(sheet, "000", "REVENUE", 0);
                Api.RemoveRowTuple(sheet, "000", Members("[Account].[PARENTH1].[RENT]"));
                Api.RemoveMemberFromRowAxis(sheet, "000", "SALARIES", 0);
                Assert.Equal(new[] { "[Account].[PARENTH1].[REVENUE]" }, Api.GetRowAxisMembers(sheet, "000"));
            });
        }

        [Fact]
        public void AMemberLeftAfterAColumnTupleWasTakenOffIsRemovedByName()
        {
            WithSheet(_addIn, sheet =>
            {
                Api.CreateReport(sheet, Finance, "Revenue", "2024.Q1", 0, "REVENUE", 0, null);
                Api.AddMemberToColumnAxis(sheet, "000", "2024.Q2", 0);
                Api.AddMemberToColumnAxis(sheet, "000", "2024.TOTAL", 0);
                Api.RemoveColumnTuple(sheet, "000", Members("[Time].[PARENTH1].[2024.Q2]"));
                Api.RemoveMemberFromColumnAxis(sheet, "000", "2024.Q1", 0);
                Assert.Equal(new[] { "[Time].[PARENTH1].[2024.TOTAL]" }, Api.GetColumnAxisMembers(sheet, "000"));
            });
        }
    }
}
