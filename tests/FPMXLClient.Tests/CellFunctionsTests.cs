/*
 * Each test runs inside OnReport, which adds a workbook and, through Connected, turns the
 * DoubleClick option on, sets the Entity context to US and builds a report on the active sheet.
 * When the test ends it turns the option off and closes the book without saving. Show writes a
 * formula and returns its calculated value. DoubleClick selects a cell and fires the application's
 * double-click, and that is how these cell functions open their dialogs. Each In block wraps such
 * a double-click with the dialog title, the step on the form and the button the test expects.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Connection;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // Worksheet functions beside a report: EPMCellContextDocument counts and opens the documents kept for its
    // cell's context, EPMSelectMemberID and EPMSelectMultiMemberID write the members picked, EPMCopyRange copies its range
    // along an expanded report, EPMDriverBasedRefresh refreshes the cells its driver drives.
    [Collection("AddIn")]
    public class CellFunctionsTests
    {
        private readonly AddInFixture _addIn;

        public CellFunctionsTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        /// <summary>
        /// The type check runs on every access, so a wrong object fails at its first use.
        /// </summary>
        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        // A sheet with the report of net income (row B2) for US in 2024.Q1, double-clicks on.
        private void OnReport(System.Action<Excel.Worksheet> test)
        {
            var book = _addIn.App.Workbooks.Add();
            Connected(Api, () =>
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                Api.SetUserOption("DoubleClick", true);
                Api.SetContextMember(Finance, "Entity", "US");
                Api.CreateReport(sheet, Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null);
                try
                {
                    test(sheet);
                }
                finally
                {
                    // Runs in the finally block so that a failing test does not leave double-click
                    // handling on for the other tests in the shared fixture.
                    Api.SetUserOption("DoubleClick", false);
                    book.Close(false);
                }
            });
        }

        /// <summary>
        /// Setting Formula makes Excel calculate the cell, so the value read back is the function's
        /// result. For example, at 632 it is the label followed by the count, "Docs of B2 (2)".
        /// </summary>
        private object Show(Excel.Worksheet sheet, string address, string formula)
        {
            sheet.get_Range(address).Formula = formula;
            return sheet.get_Range(address).Value2;
        }

        private void DoubleClick(Excel.Worksheet sheet, string address)
        {
            sheet.get_Range(address).Select();
            _addIn.App.DoubleClick();
        }

        [Fact]
        public void EpmCellContextDocumentCountsTheCellsDocumentsAndOpensTheOneChosen()
        {
            OnReport(sheet =>
            {
                Assert.Equal("Docs of B2 (2)", Show(sheet, "H1", "=EPMCellContextDocument(\"2\",\"Docs of B2\",B2,\"\")"));
                using (In("Documents of", form => Find<ListBox>(form, "Documents").SelectedItem = "Q1 net income.xlsx", "Open"))
                    DoubleClick(sheet, "H1");
                // The opened document becomes the active workbook. Its A1 is checked and the
                // workbook is then closed unsaved.
                var opened = _addIn.App.ActiveWorkbook;
                Assert.Equal("Q1 net income", Cell(opened, "A1").Value2);
                opened.Close(false);
            });
        }

        [Fact]
        public void EpmSelectMemberIdAndMultiMemberIdWriteTheMembersPicked()
        {
            OnReport(sheet =>
            {
                // G1 is the cell that receives the member ID. After France is picked, F1 shows the
                // caption and G1 shows "FR".
                Show(sheet, "F1", "=EPMSelectMemberID(\"Finance\",\"Entity.PARENTH1\",G1,\"US\",\"United States\",\"\")");
                using (In("Member Selector", form => Find<ListBox>(form, "Members").SelectedItem = "France", "OK"))
                    DoubleClick(sheet, "F1");
                Assert.Equal("France", sheet.get_Range("F1").Value2);
                Assert.Equal("FR", sheet.get_Range("G1").Value2);

                Show(sheet, "F5", "=EPMSelectMultiMemberID(\"Finance\",\"Entity.PARENTH1\",G5:G7,H5:H7,\"Entities\",\"\")");
                using (In("Member Selector", form =>
                {
                    var members = Find<ListBox>(form, "Members");
                    members.SetSelected(members.Items.IndexOf("France"), true);
                    members.SetSelected(members.Items.IndexOf("United States"), true);
                }, "OK"))
                    DoubleClick(sheet, "F5");
                // Cells enumerates G5:H7 row by row, so the values come in pairs: (ID, caption)
                // for G5/H5, then G6/H6, then G7/H7. With two members picked, the third row stays
                // null.
                Assert.Equal(new object[] { "US", "United States", "FR", "France", null, null },
                    sheet.get_Range("G5:H7").Cells.Cast<Excel.Range>().Select(c => c.Value2).ToArray());
            });
        }

        [Fact]
        public void EpmCopyRangeCopiesItsRangeAlongTheRowsOfTheExpandedReport()
        {
            OnReport(sheet =>
            {
                sheet.get_Range("C2").Formula = "=EPMMemberID(A2)";
                // C2 is the range passed for copying within report "000". When A2 is expanded, its
                // formula is copied to the new rows with its reference shifted, so C4 reads A4.
                Show(sheet, "H1", "=EPMCopyRange(\"000\",TRUE,C2)");
                Api.ExpandMember("A2");
                Assert.Equal("=EPMMemberID(A4)", sheet.get_Range("C4").Formula);
                Assert.Equal("[Account].[PARENTH1].[EXPENSES]", sheet.get_Range("C4").Value2);
            });
        }

        // EPMRewriteDocument's refresh calculates the sheet, which does not compute the formula again inside itself:
        // the report is rewritten once (the sheet calculated there and at the entry), not until the stack overflows.
        [Fact]
        public void EpmRewriteDocumentRewritesTheReportOnce()
        {
            OnReport(sheet =>
            {
                int calculations = 0;
                Excel.AppEvents_SheetCalculateEventHandler count = s => calculations++;
                // Overwriting A2 means that seeing "Net income" there afterwards shows that the
                // rewrite actually ran.
                sheet.get_Range("A2").Value = "junk";
                _addIn.App.SheetCalculate += count;
                try { Assert.Equal(true, Show(sheet, "K1", "=EPMRewriteDocument()")); }
                finally { _addIn.App.SheetCalculate -= count; }
                Assert.Equal("Net income", sheet.get_Range("A2").Value2);
                Assert.Equal(2, calculations);
            });
        }

        [Fact]
        public void EpmDriverBasedRefreshRefreshesTheColumnOfItsDriverCell()
        {
            var revenue = new Dictionary<string, string> { { "Account", "REVENUE" }, { "Entity", "US" }, { "Time", "2024.Q1" }, { "Category", "ACTUAL" } };
            // The server value before the test, restored in the finally block so later tests see
            // the original data.
            var kept = LocalServer.Instance.GetValue("SAMPLE", "Finance", revenue);
            OnReport(sheet =>
            {
                Api.ExpandMember("A2");
                Show(sheet, "H1", "=EPMDriverBasedRefresh(\"Drivers\",B4,\"000\",\"\",FALSE)");
                try
                {
                    LocalServer.Instance.SetValue("SAMPLE", "Finance", revenue, 2500m);
                    // The server now holds 2500, but B3 still shows 1200 because nothing has
                    // triggered a refresh yet.
                    Assert.Equal(1200d, sheet.get_Range("B3").Value2);
                    // Editing B4, the driver cell named in the formula, triggers the refresh. B3
                    // picks up 2500, and B4 keeps the 700 that was typed.
                    sheet.get_Range("B4").Value2 = 700d;
                    Assert.Equal(2500d, sheet.get_Range("B3").Value2);
                    Assert.Equal(700d, sheet.get_Range("B4").Value2);
                }
                finally
                {
                    LocalServer.Instance.SetValue("SAMPLE", "Finance", revenue, kept);
                }
            });
        }
    }
}
