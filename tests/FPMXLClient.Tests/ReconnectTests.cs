/*
 * Each test adds a workbook, logs on with SilentConnect and, in finally, closes the connection and
 * closes the book without saving, so the shared "AddIn" fixture is left without them. One test
 * compares the connection name of a new book's sheet with the descriptor's persist name; the other
 * creates two reports, logs off and checks that ConnectAllReports reopens the connection.
 */
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    /// <summary>
    /// The connection a logon opens reaches the active sheet; the reports of the open sheets connect again after a logoff.
    /// </summary>
    [Collection("AddIn")]
    public class ReconnectTests
    {
        private const string Finance = LogonTests.Finance;
        private readonly AddInFixture _addIn;

        public ReconnectTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        /// <summary>
        /// Assert.IsAssignableFrom turns an object of the wrong type into a test failure instead of
        /// a cast exception.
        /// </summary>
        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        [Fact]
        public void ANewSheetWorksOnTheConnectionThatASilentConnectOpens()
        {
            var book = _addIn.App.Workbooks.Add();
            try
            {
                Api.SilentConnect(Finance, "admin", "sample-admin");

                // The book was added before the logon, yet its active sheet reports the connection
                // that the logon opened.
                Assert.Equal(EPMAddInAutomation.GetConnectionDescriptor(Finance).GetPersistName(), Api.GetActiveConnection((Excel.Worksheet)book.ActiveSheet));
            }
            finally
            {
                Api.CloseConnection(Finance);
                book.Close(false);
            }
        }

        [Fact]
        public void ConnectAllReportsAfterALogoffOpensTheConnectionOfTheSheetsReports()
        {
            var book = _addIn.App.Workbooks.Add();
            var sheet = (Excel.Worksheet)book.ActiveSheet;
            try
            {
                Api.SilentConnect(Finance, "admin", "sample-admin");
                Api.CreateReport(sheet, Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null);
                // The second report is anchored at E10, below and to the right of the first.
                Api.CreateReport(sheet, Finance, "Revenue", "2024.Q2", 0, "REVENUE", 0, sheet.get_Range("E10"));
                Api.Logoff();
                // A status of 0 after the logoff and 1 after ConnectAllReports shows that the
                // reconnect came from the sheet's reports alone.
                Assert.Equal(0, Api.GetConnectionStatus(Finance));

                Api.ConnectAllReports("admin", "sample-admin");

                Assert.Equal(1, Api.GetConnectionStatus(Finance));
            }
            finally
            {
                Api.CloseConnection(Finance);
                book.Close(false);
            }
        }
    }
}
