/*
 * Checks that EVUSR typed in a cell returns the connected user's name, or the Connection_null
 * resource text when it is given a connection name that is not open.
 */
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    [Collection("AddIn")]
    public class WorksheetFunctionTests
    {
        /// <summary>
        /// The connection string used both to connect and to close the connection.
        /// </summary>
        private const string Finance = "Class=BPC10MS;AppSetName=SAMPLE;Application=Finance;ServerUrl=local";

        private readonly AddInFixture _addIn;

        public WorksheetFunctionTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        [Fact]
        public void AUserFunctionTypedInACellAnswersTheConnectedUserOrTheConnectionMessage()
        {
            var api = Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);
            var book = _addIn.App.Workbooks.Add();
            // Connects without a dialog as "planner", which is the name the first EVUSR call must
            // return.
            api.SilentConnect(Finance, "planner", "sample-planner");
            try
            {
                var cell = ((Excel.Worksheet)book.ActiveSheet).get_Range("A1");
                cell.Formula = "=EVUSR()";
                Assert.Equal("planner", cell.Value);

                // The named connection is unknown, so the cell shows the Connection_null message
                // instead of a user name.
                cell.Formula = "=EVUSR(\"NoSuchConnection\")";
                Assert.Equal(FPMXLClient.Common.Properties.Resources.Connection_null, cell.Value);
            }
            finally
            {
                // Closes the connection before the book, whether or not an assertion failed.
                api.CloseConnection(Finance);
                book.Close(false);
            }
        }
    }
}
