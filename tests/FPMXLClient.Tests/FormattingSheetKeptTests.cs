/*
 * Checks that a formatting sheet still works after the book is saved and reopened, and that Use
 * cells pass one line's rules to another at refresh. BookFormatted sets up the state both facts
 * start from: an expanded net income report, the formatting sheet that FormatReportButton makes,
 * intelligent formatting on, and the data-cell sample B5 unlocked. The first fact adds a list
 * validation to that sample, reopens the book, reattaches the sheet by name, then checks the level
 * button and a refresh. The second fact points Use cells at other lines through the double-click
 * selector, refreshes, and checks the lock state each report cell takes.
 */
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using Excel = Microsoft.Office.Interop.Excel;
using WinForms = System.Windows.Forms;

namespace FPMXLClient.Tests
{
    // A formatting sheet saved and opened again is one (its option is accepted, its buttons act, a refresh
    // applies its rules); a line whose Use cell names another line takes that line's rules at the refresh.
    [Collection("AddIn")]
    public class FormattingSheetKeptTests
    {
        /// <summary>
        /// Both facts look the formatting sheet up by this name, right after FormatReportButton and
        /// after reopening, so the lookup fails if the add-in names the new sheet otherwise.
        /// </summary>
        private const string FormattingSheetName = "Formatting sheet default name";
        private readonly AddInFixture _addIn;

        public FormattingSheetKeptTests(AddInFixture addIn) => _addIn = addIn;

        /// <summary>
        /// Evaluated on each access; IsAssignableFrom fails the test, rather than giving null, when
        /// the COM add-in's Object is not the automation class.
        /// </summary>
        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        private void Refresh(Excel.Worksheet sheet)
        {
            // The ribbon callback gets only a control id and no sheet, so the sheet to refresh has
            // to be the active one.
            sheet.Activate();
            _addIn.Connect.RibbonOnAction(new Microsoft.Office.Core.RibbonControl("RefreshDefaultButton"));
        }

        // A new book with a net income report expanded (A2 level 1, its data at B2) and a formatting sheet that its sheet uses,
        // whose data cells' sample B5 is unlocked (and selected).
        private Excel.Workbook BookFormatted(out Excel.Worksheet sheet, out Excel.Worksheet formatting)
        {
            var book = NewWorkbook(_addIn.App);
            sheet = (Excel.Worksheet)book.ActiveSheet;
            Api.CreateReport(sheet, Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null);
            Api.ExpandMember("A2");
            _addIn.Connect.RibbonOnAction(new Microsoft.Office.Core.RibbonControl("FormatReportButton"));
            Api.SetSheetOption(sheet, (int)AutoConnection.SheetOptionType.IntelligentFormatting, true);
            formatting = (Excel.Worksheet)book.Worksheets[FormattingSheetName];
            formatting.Activate();
            // UnlockSelectedCells acts on the selection, so B5 is selected first; B5 also stays
            // selected for the validation dialog in the first fact.
            formatting.get_Range("B5").Select();
            _addIn.App.Run("UnlockSelectedCells");
            return book;
        }

        [Fact]
        public void AFormattingSheetSavedAndOpenedAgainIsOne()
        {
            Connected(Api, () =>
            {
                var book = BookFormatted(out _, out _);
                // The second delegate fills in the dialog that EditDataValidation opens, adding a
                // list of 100 and 200 to the still-selected sample B5.
                ContextLinksAndInsertTests.Playing(() => _addIn.App.Run("EditDataValidation"), dialog =>
                {
                    Find<WinForms.TextBox>(dialog, "List").Text = "100, 200";
                    Find<WinForms.Button>(dialog, "OK").PerformClick();
                });
                OptionsInFileTests.Reopened(_addIn.App, book, (opened, _) =>
                {
                    // The delegate gets the reopened workbook, so both sheets are looked up again
                    // by name instead of reusing the references from before the reopen.
                    var sheet = (Excel.Worksheet)opened.Worksheets["Sheet1"];
                    var formatting = (Excel.Worksheet)opened.Worksheets[FormattingSheetName];
                    // The formatting sheet is named again through the IntelligentFormattingSheet
                    // option; the fact expects this call to be accepted without error.
                    Api.SetSheetOption(sheet, (int)AutoConnection.SheetOptionType.IntelligentFormattingSheet, FormattingSheetName);
                    formatting.Activate();
                    _addIn.App.ClickShape(formatting.Shapes.Item("AddLevelFirst"));
                    // AddLevelFirst writes its level title into A10, which shows that the sheet's
                    // buttons still act after the reopen.
                    Assert.Equal("Level 1", formatting.get_Range("A10").Value2);

                    Refresh(sheet);
                    Assert.Equal(false, sheet.get_Range("B2").Locked);
                    // The refresh copies the sample's unlocked state and list onto the report's
                    // data cell B2; the list comes back as 100,200 without the space typed in the
                    // dialog.
                    Assert.Equal("100,200", sheet.get_Range("B2").Validation.Formula1);
                });
            });
        }

        // Double-clicks the Use cell and picks the line in the selector.
        private void Use(Excel.Worksheet formatting, string address, string line) =>
            ContextLinksAndInsertTests.Playing(() =>
            {
                formatting.get_Range(address).Select();
                _addIn.App.DoubleClick();
            }, dialog =>
            {
                Find<WinForms.ListBox>(dialog, "Lines").SelectedItem = line;
                Find<WinForms.Button>(dialog, "OK").PerformClick();
            });

        [Fact]
        public void ALineWhoseUseCellNamesAnotherTakesItsRulesAtTheRefresh()
        {
            Connected(Api, () =>
            {
                // Use cells answer a double-click only while this user option is on; finally turns
                // it off so other tests in the collection start without it.
                Api.SetUserOption("DoubleClick", true);
                var book = BookFormatted(out var sheet, out var formatting);
                try
                {
                    Use(formatting, "C5", "Member cells");
                    _addIn.App.ClickShape(formatting.Shapes.Item("AddLevelFirst"));
                    // C10 is the Use cell of the level that AddLevelFirst adds, so it has to be
                    // added first; before that, the cell is locked and opens no selector.
                    Use(formatting, "C10", "Data cells");

                    Refresh(sheet);
                    // The level-1 member A2 takes the Data cells line's rules, including the
                    // unlocked B5 sample; B2 takes the Member cells rules and stays locked.
                    Assert.Equal(false, sheet.get_Range("A2").Locked);
                    Assert.Equal(true, sheet.get_Range("B2").Locked);
                }
                finally
                {
                    Api.SetUserOption("DoubleClick", false);
                    // Closes without saving, so the next test starts from no leftover book.
                    book.Close(false);
                }
            });
        }
    }
}
