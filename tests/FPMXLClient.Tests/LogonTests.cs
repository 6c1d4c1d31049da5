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
    }
}
