/*
 * Runs the offline distribution wizard from the ribbon to send a new workbook to the Managers
 * publication, then runs the collection worksheet command and checks the sheet it adds. In()
 * answers the wizard's dialog and presses Close while the ribbon action runs. The new sheet is
 * taken to be the workbook's last one, and columns A and B of its first three rows must hold a
 * header row and then one row per recipient.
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
    public class CollectionWorksheetTests
    {
        private readonly AddInFixture _addIn;

        public CollectionWorksheetTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        // The collection worksheet lists the copies of a workbook the user distributed, one row a recipient.
        [Fact]
        public void TheCollectionWorksheetListsTheCopiesDistributed()
        {
            Connected(Api, () =>
            {
                var workbook = NewWorkbook(_addIn.App);
                using (In("Offline distribution", form =>
                {
                    Find<ListBox>(form, "Publications").SelectedItem = "Managers";
                    Find<Button>(form, "Distribute").PerformClick();
                }, "Close"))
                    _addIn.Connect.RibbonOnAction(new RibbonControl("OfflineDstribWizardButton"));

                _addIn.Connect.RibbonOnAction(new RibbonControl("CollectionWorksheetGeneration"));
                // Worksheets is 1-based, so indexing by Count gives the last sheet.
                var sheet = (Excel.Worksheet)workbook.Worksheets[workbook.Worksheets.Count];
                // Each row is A and B joined by a space; an empty cell gives an empty part.
                var rows = Enumerable.Range(1, 3).Select(r => sheet.get_Range("A" + r).Value2 + " " + sheet.get_Range("B" + r).Value2).ToArray();
                workbook.Close(false);
                Assert.Equal("Collection", sheet.Name);
                // Each copy's name is the workbook name plus .xlsx, so a book named Book1 gives
                // the row "admin Book1.xlsx".
                Assert.Equal(new[] { "Recipient Workbook", "admin " + workbook.Name + ".xlsx", "planner " + workbook.Name + ".xlsx" }, rows);
            });
        }
    }
}
