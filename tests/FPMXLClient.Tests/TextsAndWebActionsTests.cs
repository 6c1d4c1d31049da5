/*
 * Each test runs through OnSheet, which opens a new workbook inside DialogPlay's Connected, gives
 * its sheet the Finance connection and switches double-click handling on; in finally it switches
 * it off and closes the workbook. Show writes a formula and reads back the value Excel computes
 * for it, and DoubleClick selects a cell and double-clicks it through the application. A dialog
 * opened by a double-click is answered by DialogPlay's In, set up in a using block around the
 * click, which reads what the test needs from the form and then presses the named button.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // The texts that src formats show their arguments; a double-click on EPMDocument and EPMBook runs the web
    // action of the local server (the content library's document, the published book).
    [Collection("AddIn")]
    public class TextsAndWebActionsTests
    {
        private readonly AddInFixture _addIn;

        public TextsAndWebActionsTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        private void OnSheet(System.Action<Excel.Worksheet> test)
        {
            var book = _addIn.App.Workbooks.Add();
            Connected(Api, () =>
            {
                Api.SetActiveConnection((Excel.Worksheet)book.ActiveSheet, Finance);
                Api.SetUserOption("DoubleClick", true);
                try
                {
                    test((Excel.Worksheet)book.ActiveSheet);
                }
                finally
                {
                    Api.SetUserOption("DoubleClick", false);
                    book.Close(false);
                }
            });
        }

        private object Show(Excel.Worksheet sheet, string address, string formula)
        {
            sheet.get_Range(address).Formula = formula;
            // Value2 read straight after setting Formula is the calculated result, as Excel
            // computes the cell when the formula is written.
            return sheet.get_Range(address).Value2;
        }

        private void DoubleClick(Excel.Worksheet sheet, string address)
        {
            // Select makes the cell the active one, which is the cell Application.DoubleClick acts
            // on.
            sheet.get_Range(address).Select();
            _addIn.App.DoubleClick();
        }

        [Fact]
        public void FormattedTextsShowTheirArguments()
        {
            OnSheet(sheet =>
            {
                Assert.Equal("Link http://intranet/plan", Show(sheet, "A1", "=EVHNV(\"http://intranet/plan\")"));
                Assert.Equal("Book Quarterly book", Show(sheet, "A2", "=EVBNV(\"Finance\",\"Quarterly book\")"));
                // A member name that doesn't exist gives a text naming it rather than an error
                // value.
                Assert.Equal("Invalid member name NOSUCH", Show(sheet, "A3", "=EVGET(\"Finance\",\"REVENUE\",\"NOSUCH\")"));
            });
        }

        [Fact]
        public void EpmDocumentOpensTheDocumentAndEpmBookShowsTheBook()
        {
            OnSheet(sheet =>
            {
                string[] sections = null;
                Show(sheet, "A1", "=EPMBook(\"Finance\",\"Quarterly book\")");
                // The handler copies the list items while the book dialog is open, because the
                // form is gone once Close is pressed; sections stays null if the dialog never
                // shows, which then fails the assertion below.
                using (In("Quarterly book", form => sections = Find<ListBox>(form, "Sections").Items.Cast<string>().ToArray(), "Close"))
                    DoubleClick(sheet, "A1");
                Assert.Equal(new[] { "Revenue.xlsx (Entity=US)", "Revenue.xlsx (Entity=FR)" }, sections);

                string told = null;
                Show(sheet, "A2", "=EPMDocument(\"Finance\",\"Nothing.xlsx\")");
                // A document missing from the content library gets a message box instead, whose
                // text MessageText reads.
                using (In("Content library", form => told = MessageText(form), "OK"))
                    DoubleClick(sheet, "A2");
                Assert.Equal("The content library has no document Nothing.xlsx.", told);

                Show(sheet, "A3", "=EPMDocument(\"Finance\",\"Plan notes.xlsx\")");
                // No dialog is answered here: the double-click opens the document as the active
                // workbook, which is checked and then closed without saving so it doesn't outlive
                // the test.
                DoubleClick(sheet, "A3");
                var opened = _addIn.App.ActiveWorkbook;
                Assert.Equal("Plan notes", Cell(opened, "A1").Value2);
                opened.Close(false);
            });
        }
    }
}
