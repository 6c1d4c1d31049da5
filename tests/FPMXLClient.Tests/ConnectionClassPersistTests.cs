using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // A sheet's connection is kept under the class it was given, a BW query's Firefly connection as Firefly (not as
    // Planning, a second name of that class), also when it is given under that second name.
    [Collection("AddIn")]
    public class ConnectionClassPersistTests
    {
        private const string Query = "ServerUrl=local;AppSetName=SAMPLE;Application=ZFIN_Q01";
        private readonly AddInFixture _addIn;

        public ConnectionClassPersistTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        // Sets the sheet's connection and reads it back; the active report's change after it may stop at the platform (the
        // task pane's WPF view), which the call reports as its error once the connection is set.
        private string SetAndRead(Excel.Worksheet sheet, string connection)
        {
            try
            {
                Api.SetActiveConnection(sheet, connection);
            }
            catch (Common.FPMXLClientException)
            {
            }
            return Api.GetActiveConnection(sheet);
        }

        [Fact]
        public void AFireflyConnectionIsKeptAsFirefly()
        {
            var book = _addIn.App.Workbooks.Add();
            try
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                Assert.StartsWith("Class=Firefly;", SetAndRead(sheet, "Class=Firefly;" + Query));
                Assert.StartsWith("Class=FireflyBW;", SetAndRead(sheet, "Class=FireflyBW;" + Query));
                Assert.StartsWith("Class=Firefly;", SetAndRead(sheet, "Class=Planning;" + Query));
            }
            finally
            {
                book.Close(false);
            }
        }
    }
}
