/*
 * The tests drive the report engine as a user would, through ribbon clicks, dialogs, Excel macros
 * and API calls, and check each result by the row members of report "000". WithReport builds a new
 * workbook whose report has NETINCOME down and 2024.Q1 across, with A2 selected. It runs inside
 * DialogPlay.Connected and closes the book in finally. Accounts turns short IDs into the unique
 * names that GetRowAxisMembers returns.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // The report engine's expansion modes, sorts and dimension overrides, played as a user plays them on a report of the
    // local server's Finance model (NETINCOME down, 2024.Q1 across, at A1 of a new workbook).
    [Collection("AddIn")]
    public class ReportEngineTests
    {
        private readonly AddInFixture _addIn;

        public ReportEngineTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        private void Click(string id) => _addIn.Connect.RibbonOnAction(new RibbonControl(id));

        /// <summary>
        /// For example, Accounts("RENT") gives "[Account].[PARENTH1].[RENT]".
        /// </summary>
        private static string[] Accounts(params string[] ids) => ids.Select(id => "[Account].[PARENTH1].[" + id + "]").ToArray();

        private void WithReport(Action<Excel.Worksheet> test)
        {
            var book = DialogPlay.NewWorkbook(_addIn.App);
            var sheet = (Excel.Worksheet)book.ActiveSheet;
            try
            {
                DialogPlay.Connected(Api, () =>
                {
                    Api.CreateReport(sheet, DialogPlay.Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null);
                    // Selecting A2, NETINCOME's row cell, makes it the target of the clicks and
                    // macros that follow.
                    sheet.get_Range("A2").Select();
                    test(sheet);
                });
            }
            finally
            {
                book.Close(false);
            }
        }

        [Fact]
        public void ChildrenLeavesOutTheExpandedMemberAndTheLevelDialogSetsHowDeepAnExpansionGoes()
        {
            WithReport(sheet =>
            {
                Click("ExpandChildrenToggleButton");
                Api.ExpandMember("A2");
                // In children mode NETINCOME's own row is dropped, leaving only REVENUE and
                // EXPENSES.
                Assert.Equal(Accounts("REVENUE", "EXPENSES"), Api.GetRowAxisMembers(sheet, "000"));

                Click("UndoButton");
                // The Levels dialog opens when the toggle is clicked, and its value of 1 stops the
                // expansion one level below NETINCOME, which this mode keeps.
                using (DialogPlay.In("Member and Descendants Levels", form => DialogPlay.Find<NumericUpDown>(form, "Levels").Value = 1, "OK"))
                    Click("ExpandLevelDescendantsAndMemberToggleButton");
                Api.ExpandMember("A2");
                Assert.Equal(Accounts("NETINCOME", "REVENUE", "EXPENSES"), Api.GetRowAxisMembers(sheet, "000"));
            });
        }

        [Fact]
        public void ASortOrdersTheRowsByTheValuesOfTheActiveColumnOrByTheirMembers()
        {
            WithReport(sheet =>
            {
                // The server's values of the United States: REVENUE 1200, SALARIES 500, RENT 100; the parents their totals.
                Api.SetContextMember(DialogPlay.Finance, "Entity", "US");
                Click("ExpandDescendantsAndMemberToggleButton");
                Api.ExpandMember("A2");

                sheet.get_Range("B3").Select();
                // The macro sorts by the column of the selected cell B3. With the values noted
                // above, RENT 100 and SALARIES 500 come first and the larger totals follow.
                Assert.Equal(true, _addIn.App.Run("EPMSortAscending"));
                Assert.Equal(Accounts("RENT", "SALARIES", "EXPENSES", "REVENUE", "NETINCOME"), Api.GetRowAxisMembers(sheet, "000"));

                sheet.get_Range("A2").Select();
                Assert.Equal(true, _addIn.App.Run("EPMSortDescending"));
                // When the selection is on the member column A2, the rows are sorted by member in
                // reverse order: SALARIES, REVENUE, RENT, NETINCOME, EXPENSES.
                Assert.Equal(Accounts("SALARIES", "REVENUE", "RENT", "NETINCOME", "EXPENSES"), Api.GetRowAxisMembers(sheet, "000"));

                var byQ1 = new SortingCriteria { Mode = (int)FPMXLClient.OlapUtilities.SORTING_MODE.DESCENDING, MemberNames = new[] { "[Time].[PARENTH1].[2024.Q1]" } };
                Api.SetSortingInfo(sheet, "000", new Sorting { Use = true, Criterias = new ISortingCriteria[] { byQ1 } });
                // Sorting settings set through the API take effect only at the refresh.
                Api.RefreshActiveSheet();
                Assert.Equal(Accounts("NETINCOME", "REVENUE", "EXPENSES", "SALARIES", "RENT"), Api.GetRowAxisMembers(sheet, "000"));
            });
        }

        // A custom member's row (LM1 =B3*2) and a local member's (LM2 =B3*3) go by the values they show.
        [Fact]
        public void AValueSortPlacesCustomAndLocalMembersRowsByTheValuesTheyShow()
        {
            WithReport(sheet =>
            {
                Api.SetSheetOption(sheet, (int)AutoConnection.SheetOptionType.ActiveLocalMemberRecognition, true);
                // The expansion puts REVENUE in row 3 and EXPENSES in row 4, so B3 is REVENUE's
                // value when the two formulas are typed.
                Api.ExpandMember("A2");
                sheet.get_Range("B5").Select();
                sheet.get_Range("B5").Formula = "=B3*2";
                // ConvertToCustomMember turns B5 into LM1. B6 stays a local member, LM2, which the
                // expected list shows without an Account prefix.
                Assert.Equal(true, _addIn.App.Run("ConvertToCustomMember"));
                sheet.get_Range("B6").Formula = "=B3*3";
                sheet.get_Range("B3").Select();
                _addIn.App.Run("EPMSortDescending");
                Assert.Equal(new[] { "LM2" }.Concat(Accounts("LM1", "NETINCOME", "REVENUE", "EXPENSES")), Api.GetRowAxisMembers(sheet, "000"));
                // After the sort, LM2 is in row 2 and REVENUE in row 5, so B2 equals 3 × B5 only
                // if LM2's formula moved with REVENUE's row.
                Assert.Equal(3 * (double)sheet.get_Range("B5").Value2, (double)sheet.get_Range("B2").Value2);
            });
        }

        [Fact]
        public void AnEPMDimensionOverrideGivesTheReportItsMembersAtTheNextRefresh()
        {
            WithReport(sheet =>
            {
                sheet.get_Range("H1").Formula = "=EPMDimensionOverride(\"000\",\"Account\",\"REVENUE;RENT\")";
                // Writing the override formula does not change the rows by itself; only the
                // refresh click replaces NETINCOME with REVENUE and RENT.
                Assert.Equal(Accounts("NETINCOME"), Api.GetRowAxisMembers(sheet, "000"));
                Click("RefreshDefaultButton");
                Assert.Equal(Accounts("REVENUE", "RENT"), Api.GetRowAxisMembers(sheet, "000"));
            });
        }
    }
}
