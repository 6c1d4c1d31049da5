/*
 * Plays right clicks on a report's member cells in a new book, on a live connection, and checks
 * the report's row members after each item of the add-in's Cell popup. The helper selects the
 * cell, raises the event, and runs the matching button of the one visible popup. Each step starts
 * from the rows the step before left.
 */
using System.Linq;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    [Collection("AddIn")]
    public class ContextualMenuTests
    {
        /// <summary>
        /// The sample model's connection, used both to log on and to create the report.
        /// </summary>
        private const string Finance = "Class=BPC10MS;AppSetName=SAMPLE;Application=Finance;ServerUrl=local";

        private readonly AddInFixture _addIn;

        public ContextualMenuTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        // As Excel does on a right click: the cell is selected, SheetBeforeRightClick raised; the add-in's popup of the
        // Cell menu then holds the item of that caption, which is clicked.
        private void RightClickAndPick(Excel.Worksheet sheet, string cell, string caption)
        {
            var range = sheet.get_Range(cell);
            range.Select();
            // The raise must answer false for the test to go on.
            Assert.False(_addIn.App.RaiseSheetBeforeRightClick(sheet, range));
            // Exactly one visible popup must be in the Cell bar; none or two fail here.
            var popup = _addIn.App.CommandBars["Cell"].Controls.OfType<CommandBarPopup>().Single(p => p.Visible);
            var item = popup.Controls.OfType<CommandBarButton>().Single(b => b.Caption == caption);
            Assert.True(item.Visible && item.Enabled);
            item.Execute();
        }

        [Fact]
        public void TheRightClickMenuOfAReportsMemberCellExpandsExcludesAndKeepsItsMembers()
        {
            var api = (EPMAddInAutomation)_addIn.ComAddIn.Object;
            var book = _addIn.App.Workbooks.Add();
            api.SilentConnect(Finance, "admin", "sample-admin");
            try
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                // "000" is the id that the later row-axis reads are given.
                Assert.Equal("000", api.CreateReport(sheet, Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null));

                // Row members start at A2; expanding NETINCOME there gives A2–A4 = NETINCOME,
                // REVENUE, EXPENSES.
                RightClickAndPick(sheet, "A2", "Expand");
                Assert.Equal(new[] { "[Account].[PARENTH1].[NETINCOME]", "[Account].[PARENTH1].[REVENUE]", "[Account].[PARENTH1].[EXPENSES]" }, api.GetRowAxisMembers(sheet, "000"));

                // A4 holds EXPENSES; excluding it leaves two rows.
                RightClickAndPick(sheet, "A4", "Exclude");
                Assert.Equal(new[] { "[Account].[PARENTH1].[NETINCOME]", "[Account].[PARENTH1].[REVENUE]" }, api.GetRowAxisMembers(sheet, "000"));

                // A3 holds REVENUE; keeping it drops every other row, NETINCOME included.
                RightClickAndPick(sheet, "A3", "Keep");
                Assert.Equal(new[] { "[Account].[PARENTH1].[REVENUE]" }, api.GetRowAxisMembers(sheet, "000"));
            }
            finally
            {
                api.CloseConnection(Finance);
                book.Close(false);
            }
        }
    }
}
