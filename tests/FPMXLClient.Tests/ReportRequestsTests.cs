/*
 * Tests that request formulas typed beside a report change its layout on the next refresh. Each
 * test goes through AfterRefresh, which opens a new workbook, logs on through DialogPlay.Connected
 * and creates report "000" with NETINCOME down and 2024.Q1 across. It then writes the request
 * cells, clicks the ribbon's refresh button and compares the report's row and column members with
 * the expected ones. A test-specific check on the sheet runs last, and the workbook is closed
 * unsaved even when an assertion fails.
 */
using System;
using System.Linq;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // The report requests of the EPM functions (axis override, suppress, member sort, report options, insertion before or
    // after), entered beside a report of NETINCOME down and 2024.Q1 across, as the next refresh applies them.
    [Collection("AddIn")]
    public class ReportRequestsTests
    {
        private readonly AddInFixture _addIn;

        public ReportRequestsTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        /// <summary>
        /// The cast throws InvalidCastException if the add-in's COM object is not an
        /// EPMAddInAutomation.
        /// </summary>
        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        /// <summary>
        /// Builds unique names in the PARENTH1 hierarchy; for example, Members("Time", "2024.Q1")
        /// gives the single name "[Time].[PARENTH1].[2024.Q1]".
        /// </summary>
        private static string[] Members(string dimension, params string[] ids) => ids.Select(id => "[" + dimension + "].[PARENTH1].[" + id + "]").ToArray();

        // Writes the cells (address, then content), refreshes and checks the report's rows and columns.
        private void AfterRefresh(string[] rows, string[] columns, Action<Excel.Worksheet> check, params string[] cells)
        {
            var book = DialogPlay.NewWorkbook(_addIn.App);
            var sheet = (Excel.Worksheet)book.ActiveSheet;
            try
            {
                DialogPlay.Connected(Api, () =>
                {
                    Api.CreateReport(sheet, DialogPlay.Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null);
                    // cells holds address and content pairs, so it needs an even count; with an
                    // odd count, cells[i + 1] runs past the end and throws. Pairs are written in
                    // order, so plain values placed first are already there when a later formula
                    // refers to their range.
                    for (int i = 0; i < cells.Length; i += 2)
                        sheet.get_Range(cells[i]).Formula = cells[i + 1];
                    // The refresh goes through the ribbon action, the same path as a user's click,
                    // so the requests are applied by a real refresh.
                    _addIn.Connect.RibbonOnAction(new RibbonControl("RefreshDefaultButton"));
                    Assert.Equal(rows, Api.GetRowAxisMembers(sheet, "000"));
                    Assert.Equal(columns, Api.GetColumnAxisMembers(sheet, "000"));
                    check(sheet);
                });
            }
            finally
            {
                // Close(false) discards the changes, so Excel shows no save prompt.
                book.Close(false);
            }
        }

        [Fact]
        public void AnAxisOverrideGivesTheAxisItsMembersAndASuppressLeavesTheEmptyTuplesOut()
        {
            // The server's 2024.Q1 values: REVENUE 1200 (US) and 800 (FR), SALARIES 500 (US), RENT 100 (US); none in 2024.Q2.
            var rows = new[] { "REVENUE", "US", "REVENUE", "FR", "SALARIES", "US", "RENT", "US" }.Select((id, i) => Members(i % 2 == 0 ? "Account" : "Entity", id)[0]).ToArray();
            // The row pairs alternate Account and Entity, so the report has two member columns and
            // its data starts in column C. C3 is the second tuple, REVENUE with FR, which holds
            // 800. The columns keep only 2024.Q1, although H2 also lists 2024.Q2 and NOSUCH.
            AfterRefresh(rows, Members("Time", "2024.Q1"), sheet => Assert.Equal(800.0, sheet.get_Range("C3").Value2),
                "H1", "=EPMAxisOverride(\"000\",TRUE,\"Account\",\"REVENUE;SALARIES;RENT\",\"Entity\",\"US;FR\")",
                "H2", "=EPMAxisOverride(\"000\",FALSE,\"Time\",\"2024.Q1;2024.Q2;NOSUCH\")",
                "H3", "=EPMSuppress(\"000\",TRUE,\"Down\",FALSE)", "H4", "=EPMSuppress(\"000\",FALSE,\"Up\",FALSE)");
        }

        [Fact]
        public void AMemberSortOrdersTheAxisAndReportOptionsSetTheReportsOptions()
        {
            // H2 lists the accounts as REVENUE, RENT, SALARIES, but the expected rows are
            // SALARIES, REVENUE, RENT, so the order comes from the sort in H3. The check reads the
            // eliminate-empty option that H4 sets beside an unknown option.
            AfterRefresh(Members("Account", "SALARIES", "REVENUE", "RENT"), Members("Time", "2024.Q1"),
                sheet => Assert.True(Api.GetEliminateEmpty(sheet, "000", false)),
                "H1", "=EPMAxisOverride(\"000\",FALSE,\"Time\",\"2024.Q1;2024.Q2\")",
                "H2", "=EPMDimensionOverride(\"000\",\"Account\",\"REVENUE;RENT;SALARIES\")",
                "H3", "=EPMMemberSortingOverride(\"000\",\"Account\",TRUE,FALSE,\"DESCRIPTION\",FALSE,FALSE)",
                "H4", "=EPMReportOptions(\"000\",\"-EliminateEmptyColumns -NoSuchOption\")");
        }

        [Fact]
        public void AnInsertionPutsTheMembersOfItsRangeBeforeOrAfterTheBlock()
        {
            // J1:J3 is inserted before the NETINCOME block (TRUE) and leaves out NOSUCH. K1 is
            // inserted after 2024.Q1 (FALSE). A2, the first row, shows RENT's caption "Rent".
            AfterRefresh(Members("Account", "RENT", "SALARIES", "NETINCOME"), Members("Time", "2024.Q1", "2024.Q2"),
                sheet => Assert.Equal("Rent", sheet.get_Range("A2").Value2),
                "J1", "RENT", "J2", "SALARIES", "J3", "NOSUCH", "K1", "2024.Q2",
                "H1", "=EPMInsertCellsBeforeAfterBlock(\"000\",\"Account\",TRUE,J1:J3)",
                "H2", "=EPMInsertCellsBeforeAfterBlock(\"000\",\"Time\",FALSE,K1)");
        }
    }
}
