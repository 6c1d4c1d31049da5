/*
 * Both tests run inside DialogPlay's Connected helper on a new workbook: one generates two
 * formatting sheets by name and double-clicks a cell on each, and the other writes dimension
 * functions and reads the data validation they put on another cell. Double-click handling is
 * switched on through the user option only for the first test and switched off again in finally,
 * before the workbook is closed, so it doesn't stay on for later tests. The Use selector opened by
 * the double-click is answered through ContextLinksAndInsertTests.Playing, which picks an item in
 * its list box and clicks OK.
 */
using System.Globalization;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using Excel = Microsoft.Office.Interop.Excel;
using WinForms = System.Windows.Forms;

namespace FPMXLClient.Tests
{
    // A formatting sheet generated under a name of its own (the sheet renamed after its Use cells are named), and a
    // second one so, opens the Use selector; EPMDimensionList and EPMDimensionPropertyValues give their cell a drop-down.
    [Collection("AddIn")]
    public class SheetRenameAndValidationListTests
    {
        private readonly AddInFixture _addIn;

        public SheetRenameAndValidationListTests(AddInFixture addIn) => _addIn = addIn;

        /// <summary>
        /// Asserting the type of the add-in's Object makes a wrong automation object fail with an
        /// assertion message instead of a cast exception.
        /// </summary>
        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        [Fact]
        public void AFormattingSheetGeneratedUnderItsOwnNameOpensTheUseSelector()
        {
            var book = _addIn.App.Workbooks.Add();
            // The workbook is created before Connected, so the finally inside the callback can
            // close it.
            Connected(Api, () =>
            {
                Api.SetUserOption("DoubleClick", true);
                try
                {
                    ((EPMAddInOOAutomation)Api).GenerateFormattingSheet("House style");
                    ((EPMAddInOOAutomation)Api).GenerateFormattingSheet("Second style");
                    // Both names go through the same steps, so each generated sheet must open the
                    // selector on its own.
                    foreach (string name in new[] { "House style", "Second style" })
                    {
                        var formatting = (Excel.Worksheet)book.Worksheets[name];
                        // Each sheet is activated before C4 is selected, since
                        // Application.DoubleClick acts on the active cell of the active sheet.
                        formatting.Activate();
                        formatting.get_Range("C4").Select();
                        ContextLinksAndInsertTests.Playing(() => _addIn.App.DoubleClick(), dialog =>
                        {
                            // The "Lines" list box gets "Data cells", and that same text is
                            // expected in C4 once OK is clicked.
                            Find<WinForms.ListBox>(dialog, "Lines").SelectedItem = "Data cells";
                            Find<WinForms.Button>(dialog, "OK").PerformClick();
                        });
                        Assert.Equal("Data cells", formatting.get_Range("C4").Value2);
                    }
                }
                finally
                {
                    Api.SetUserOption("DoubleClick", false);
                    book.Close(false);
                }
            });
        }

        [Fact]
        public void EpmDimensionListAndPropertyValuesGiveTheirCellADropDownOfTheirValues()
        {
            var book = _addIn.App.Workbooks.Add();
            Connected(Api, () =>
            {
                try
                {
                    var sheet = (Excel.Worksheet)book.ActiveSheet;
                    // With D3 as second argument, EPMDimensionList puts a list validation on D3
                    // whose Formula1 is the dimension names joined by the current culture's list
                    // separator, so the expected string is built the same way rather than with a
                    // fixed comma.
                    sheet.get_Range("C3").Formula = "=EPMDimensionList(\"Finance\",D3)";
                    Assert.Equal(string.Join(CultureInfo.CurrentCulture.TextInfo.ListSeparator, "Account", "Entity", "Time", "Category"),
                        sheet.get_Range("D3").Validation.Formula1);

                    // With a range for the values, the list is the range's cells.
                    sheet.get_Range("C2").Formula = "=EPMDimensionPropertyValues(\"Finance\",\"Entity\",\"DESCRIPTION\",D2,F2:F4)";
                    // Given the range F2:F4, the validation refers to it by absolute address and
                    // the values are written into it; France in F4 shows the third value landed in
                    // the range's last cell.
                    Assert.Equal("=$F$2:$F$4", sheet.get_Range("D2").Validation.Formula1);
                    Assert.Equal("France", sheet.get_Range("F4").Value2);
                }
                finally
                {
                    book.Close(false);
                }
            });
        }
    }
}
