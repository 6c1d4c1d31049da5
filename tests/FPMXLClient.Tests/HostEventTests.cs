using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    [Collection("AddIn")]
    public class HostEventTests
    {
        private const string Finance = "Class=BPC10MS;AppSetName=SAMPLE;Application=Finance;ServerUrl=local";

        private readonly AddInFixture _addIn;

        public HostEventTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        // Connected, the add-in's SheetActivate handler stops on the platform here (the WPF current view); as in Excel,
        // the new workbook is still made and activated, and the handlers after the add-in's still run.
        [Fact]
        public void AWorkbookIsAddedWhileAHandlerOfTheAddInFails()
        {
            var api = Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);
            int activated = 0;
            Excel.AppEvents_SheetActivateEventHandler count = sheet => activated++;
            Excel.Workbook book = null;
            api.SilentConnect(Finance, "admin", "sample-admin");
            _addIn.App.SheetActivate += count;
            try
            {
                book = _addIn.App.Workbooks.Add();
                Assert.Same(book, _addIn.App.ActiveWorkbook);
                Assert.Equal(1, activated);
            }
            finally
            {
                _addIn.App.SheetActivate -= count;
                book?.Close(false);
                api.CloseConnection(Finance);
            }
        }
    }
}
