/*
 * Reports are built, one tuple is removed from their rows or columns, and then the report is
 * changed by adding a member, applying a filter or saving its definition and building a report
 * from it. Each test checks that the removed tuple does not come back. Members builds the tuple
 * argument that RemoveRowTuple and RemoveColumnTuple take, and RemovedTupleMemberTests reuses it.
 * Each test runs inside ReportCommandsTests.WithSheet, which connects to Finance and closes the
 * book afterwards.
 */
using System;
using Xunit;
using static FPMXLClient.Tests.ReportCommandsTests;

namespace FPMXLClient.Tests
{
    // A tuple taken off a report's rows or columns stays off through what is done to the report afterwards.
    [Collection("AddIn")]
    public class RemovedTupleTests
    {
        private readonly AddInFixture _addIn;

        public RemovedTupleTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        /// <summary>
        /// Builds a one-dimensional string array whose lower bound is 1, not 0. For example,
        /// Members("a", "b") puts "a" at index 1 and "b" at index 2.
        /// </summary>
        internal static Array Members(params string[] names)
        {
            var array = Array.CreateInstance(typeof(string), new[] { names.Length }, new[] { 1 });
            for (int i = 0; i < names.Length; i++)
                array.SetValue(names[i], i + 1);
            return array;
        }

        // A report of SALARIES by 2024.Q1 with a second member on its rows (RENT) or columns (2024.Q2), the first taken off.
        private void TakeOffTheFirstOfTwo(Microsoft.Office.Interop.Excel.Worksheet sheet, bool rows)
        {
            Api.CreateReport(sheet, Finance, "Salaries", "2024.Q1", 0, "SALARIES", 0, null);
            if (rows)
            {
                Api.AddMemberToRowAxis(sheet, "000", "RENT", 0);
                // Tuples are named by full unique names; a single name removes the one row whose
                // member is SALARIES.
                Api.RemoveRowTuple(sheet, "000", Members("[Account].[PARENTH1].[SALARIES]"));
            }
            else
            {
                Api.AddMemberToColumnAxis(sheet, "000", "2024.Q2", 0);
                Api.RemoveColumnTuple(sheet, "000", Members("[Time].[PARENTH1].[2024.Q1]"));
            }
        }

        [Fact]
        public void ARowTakenOffStaysOffWhenAMemberIsAddedToTheRows()
        {
            WithSheet(_addIn, sheet =>
            {
                TakeOffTheFirstOfTwo(sheet, true);
                Api.AddMemberToRowAxis(sheet, "000", "REVENUE", 0);
                // RENT stays, REVENUE is added after it, and SALARIES does not return with the new
                // member.
                Assert.Equal(new[] { "[Account].[PARENTH1].[RENT]", "[Account].[PARENTH1].[REVENUE]" }, Api.GetRowAxisMembers(sheet, "000"));
            });
        }

        [Fact]
        public void AColumnTakenOffIsNotInTheDefinitionNorInTheReportMadeFromIt()
        {
            WithSheet(_addIn, sheet =>
            {
                TakeOffTheFirstOfTwo(sheet, false);
                // The saved definition is checked as raw text: no trace of the removed 2024.Q1
                // column may remain.
                string definition = Api.GetReportDefinition(sheet, "000", false);
                Assert.DoesNotContain("2024.Q1", definition);

                // The second report on the sheet is named "001", and that is the name read back
                // below.
                Api.CreateReportFromDefinition(sheet, Finance, definition, sheet.get_Range("E10"));
                Api.RefreshActiveSheet();
                Assert.Equal(new[] { "[Time].[PARENTH1].[2024.Q2]" }, Api.GetColumnAxisMembers(sheet, "001"));
            });
        }

        // A report whose rows are REVENUE and the accounts given, each with US, and the row of REVENUE and US taken off.
        private void TakeOffRevenueOfUs(Microsoft.Office.Interop.Excel.Worksheet sheet, params string[] accounts)
        {
            Api.CreateReport(sheet, Finance, "Revenue", "2024.Q1", 0, "REVENUE", 0, null);
            foreach (var member in accounts)
                Api.AddMemberToRowAxis(sheet, "000", member, 0);
            Api.AddMemberToRowAxis(sheet, "000", "US", 0);
            // A two-name tuple removes only the row pairing REVENUE with US; the other rows keep
            // both hierarchies.
            Api.RemoveRowTuple(sheet, "000", Members("[Account].[PARENTH1].[REVENUE]", "[Entity].[PARENTH1].[US]"));
        }

        [Fact]
        public void ATupleTakenOffRowsOfTwoHierarchiesStaysOffWhenAFilterIsApplied()
        {
            WithSheet(_addIn, sheet =>
            {
                TakeOffRevenueOfUs(sheet, "RENT");
                Api.ApplyFilter("000", "<Filter><Hierarchy Id=\"Entity.PARENTH1\"><Member Id=\"[Entity].[PARENTH1].[US]\" /><Member Id=\"[Entity].[PARENTH1].[FR]\" /></Hierarchy></Filter>");
                Api.RefreshActiveSheet();
                // The flat list holds two strings per row, the account and then the entity, so
                // these four strings are the rows RENT×US and RENT×FR; no REVENUE row appears
                // after the filter.
                Assert.Equal(new[] { "[Account].[PARENTH1].[RENT]", "[Entity].[PARENTH1].[US]", "[Account].[PARENTH1].[RENT]", "[Entity].[PARENTH1].[FR]" },
                    Api.GetRowAxisMembers(sheet, "000"));
            });
        }

        [Fact]
        public void AMemberAddedAfterATupleWasTakenOffRowsOfTwoHierarchiesMakesOneRowWithEachMemberOfTheOther()
        {
            WithSheet(_addIn, sheet =>
            {
                TakeOffRevenueOfUs(sheet, "RENT", "SALARIES");
                Api.AddMemberToRowAxis(sheet, "000", "FR", 0);
                // Each unique name is cut to its last bracketed part: for
                // "[Entity].[PARENTH1].[US]", Substring gives "US]" and TrimEnd gives "US". The
                // eight names are four rows, RENT and SALARIES each with US and FR.
                Assert.Equal(new[] { "RENT", "US", "RENT", "FR", "SALARIES", "US", "SALARIES", "FR" },
                    Array.ConvertAll(Api.GetRowAxisMembers(sheet, "000"), m => m.Substring(m.LastIndexOf('[') + 1).TrimEnd(']')));
            });
        }
    }
}
