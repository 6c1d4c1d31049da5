/*
 * Creates a conversion sheet through the ribbon, with Time picked in the dialog and OK pressed.
 * The test then checks that the sheet added last to a new workbook is named after the dimension
 * and starts with an EXTERNAL, INTERNAL, FORMULA header row.
 */
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    [Collection("AddIn")]
    public class ConversionSheetTests
    {
        private readonly AddInFixture _addIn;

        public ConversionSheetTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        [Fact]
        public void ANewConversionSheetIsMadeForTheDimensionChosen()
        {
            Connected(Api, () =>
            {
                // The Data Manager connection is set before the ribbon action that opens the
                // dialog.
                Api.SetActiveDataManagerConnection(Finance);
                var workbook = NewWorkbook(_addIn.App);
                using (In("New conversion sheet", form => Find<ListBox>(form, "Dimensions").SelectedItem = "Time", "OK"))
                    _addIn.Connect.RibbonOnAction(new RibbonControl("NewConversionSheet"));

                // The new sheet is looked for at the end of the workbook's sheets.
                var sheet = (Excel.Worksheet)workbook.Worksheets[workbook.Worksheets.Count];
                // ToArray reads the three header cells before the workbook is closed below.
                var header = new[] { "A1", "B1", "C1" }.Select(a => sheet.get_Range(a).Value2).ToArray();
                workbook.Close(false);
                Assert.Equal("Time", sheet.Name);
                Assert.Equal(new object[] { "EXTERNAL", "INTERNAL", "FORMULA" }, header);
            });
        }
    }
}
