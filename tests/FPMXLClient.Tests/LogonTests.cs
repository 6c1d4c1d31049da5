using System;
using Xunit;

namespace FPMXLClient.Tests
{
    [Collection("AddIn")]
    public class LogonTests
    {
        private const string Finance = "Class=BPC10MS;AppSetName=SAMPLE;Application=Finance;ServerUrl=local";

        private readonly AddInFixture _addIn;

        public LogonTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        [Fact]
        public void AScriptedConnectWithTheRightPasswordOpensTheConnectionAndAWrongOneIsRefused()
        {
            var api = Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);
            try
            {
                Assert.ThrowsAny<Exception>(() => api.SilentConnect(Finance, "admin", "wrong"));
                Assert.Equal(0, api.GetConnectionStatus(Finance));

                api.SilentConnect(Finance, "admin", "sample-admin");
                Assert.Equal(1, api.GetConnectionStatus(Finance));
            }
            finally
            {
                api.CloseConnection(Finance);
            }

            Assert.Equal(0, api.GetConnectionStatus(Finance));
        }

        [Fact]
        public void TheInformationFunctionsAnswerFromTheOpenConnection()
        {
            var api = Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);
            var functions = new TechnicalCategory();
            api.SilentConnect(Finance, "planner", "sample-planner");
            try
            {
                // EPMHubS 3 is EVUSR (the user of the connection), 5 is EVAPP (its model).
                Assert.Equal("planner", functions.EPMHubS(3, string.Empty, null, null, null));
                Assert.Equal("Finance", functions.EPMHubS(5, string.Empty, null, null, null));
            }
            finally
            {
                api.CloseConnection(Finance);
            }
        }
    }
}
