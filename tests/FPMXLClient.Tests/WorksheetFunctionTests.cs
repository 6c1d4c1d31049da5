using Xunit;

namespace FPMXLClient.Tests
{
    [Collection("AddIn")]
    public class WorksheetFunctionTests
    {
        private readonly AddInFixture _addIn;

        public WorksheetFunctionTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        [Fact]
        public void AUserFunctionOnAConnectionThatIsNotOpenAnswersTheConnectionMessage()
        {
            var functions = new TechnicalCategory();

            // EPMHubS 3 is EVUSR, the user of the connection.
            Assert.Equal(FPMXLClient.Common.Properties.Resources.Connection_null, functions.EPMHubS(3, "NoSuchConnection", null, null, null));
        }
    }
}
