using Microsoft.Office.Core;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;

namespace FPMXLClient.Tests
{
    [Collection("AddIn")]
    public class ConnectionClassTests
    {
        private readonly AddInFixture _addIn;

        public ConnectionClassTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        // The planning server's update check is chosen by the connection's class (Bpc), which the sample connection
        // (BPC10MS) is: the check asks the server and tells that no update is available.
        [Fact]
        public void UpdatesOnTheSampleConnectionChecksTheServerForUpdates()
        {
            string told = null;
            Connected(Api, () =>
            {
                using (In("Auto update", form => told = MessageText(form), "OK"))
                    _addIn.Connect.RibbonOnAction(new RibbonControl("Updates"));
            });
            Assert.Equal("Auto update no available update", told);
        }
    }
}
