/*
 * Checks the selector that a double-click on a formatting sheet's Use cell opens. The fact builds
 * and formats a report, then treats the book's active sheet as the formatting sheet. DoubleClick
 * selects the cell before the application's double-click, so the handler sees that cell. Use plays
 * the selector while the double-click opens it. The DoubleClick user option is on only for the
 * fact, and the book is closed unsaved in finally.
 */
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using Excel = Microsoft.Office.Interop.Excel;
using WinForms = System.Windows.Forms;

namespace FPMXLClient.Tests
{
    // A double-click on a formatting sheet's Use cell opens the selector and writes the line chosen; on a
    // locked Use cell it does nothing.
    [Collection("AddIn")]
    public class FormattingSheetUseCellTests
    {
        private readonly AddInFixture _addIn;

        public FormattingSheetUseCellTests(AddInFixture addIn) => _addIn = addIn;

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        private void DoubleClick(Excel.Worksheet sheet, string address)
        {
            // The double-click acts on the selected cell, so selecting first is what aims it at
            // the address.
            sheet.get_Range(address).Select();
            _addIn.App.DoubleClick();
        }

        // Double-clicks the Use cell and picks the line in the selector.
        private void Use(Excel.Worksheet formatting, string address, string line) =>
            ContextLinksAndInsertTests.Playing(() => DoubleClick(formatting, address), dialog =>
            {
                Find<WinForms.ListBox>(dialog, "Lines").SelectedItem = line;
                Find<WinForms.Button>(dialog, "OK").PerformClick();
            });

        [Fact]
        public void ADoubleClickOnAUseCellWritesTheLineChosenAndOnALockedOneDoesNothing()
        {
            var book = _addIn.App.Workbooks.Add();
            Connected(Api, () =>
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                Api.SetUserOption("DoubleClick", true);
                try
                {
                    Api.CreateReport(sheet, Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null);
                    Api.ExpandMember("A2");
                    _addIn.Connect.RibbonOnAction(new Microsoft.Office.Core.RibbonControl("FormatReportButton"));
                    Api.SetSheetOption(sheet, (int)AutoConnection.SheetOptionType.IntelligentFormatting, true);
                    // This relies on the formatting step leaving the new formatting sheet active;
                    // here it is never looked up by name.
                    var formatting = (Excel.Worksheet)book.ActiveSheet;

                    // The Use cell of a row level not added yet is locked: no selector.
                    ContextLinksAndInsertTests.Playing(() => DoubleClick(formatting, "C10"));
                    // No dialog step is given to Playing, so the double-click should open nothing,
                    // and C10 is expected to stay empty.
                    Assert.Null(formatting.get_Range("C10").Value2);

                    Use(formatting, "C5", "Member cells");
                    // Adding the first row level unlocks its Use cell C10 before the second Use.
                    _addIn.App.ClickShape(formatting.Shapes.Item("AddLevelFirst"));
                    Use(formatting, "C10", "Data cells");

                    // Each Use cell keeps the name of the line picked, as the selector's list
                    // shows it.
                    Assert.Equal("Member cells", formatting.get_Range("C5").Value2);
                    Assert.Equal("Data cells", formatting.get_Range("C10").Value2);
                }
                finally
                {
                    Api.SetUserOption("DoubleClick", false);
                    book.Close(false);
                }
            });
        }
    }
}
