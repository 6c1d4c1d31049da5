/*
 * Tests reach the add-in through ComAddIn.Object cast to EPMAddInAutomation, the same object a VBA
 * macro would get. The fixture is shared across the whole "AddIn" collection, so each test puts
 * back what it changes in a finally block.
 */
using Xunit;

namespace FPMXLClient.Tests
{
    [Collection("AddIn")]
    public class AutomationTests
    {
        private readonly AddInFixture _addIn;

        public AutomationTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        [Fact]
        public void VbaSetsAndReadsTheSilentModeThroughTheComAddInObject()
        {
            var api = Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);
            try
            {
                api.SetSilentMode(true);
                Assert.True(api.GetSilentMode());
            }
            finally
            {
                api.SetSilentMode(false);
            }

            // Checked after the finally block, so it proves the reset to false took effect and is
            // not only the value set inside the try.
            Assert.False(api.GetSilentMode());
        }

        [Fact]
        public void AUserOptionSetThroughItsLegacyNameIsKeptAndAnUnknownOneIsRefused()
        {
            var api = Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);
            object before = api.GetUserOption("WarmDynamicRefresh");
            try
            {
                // The value is written under "WarnDynamicRefresh" and read back under
                // "WarmDynamicRefresh", so the assertion passes only if both names reach the same
                // option.
                api.SetUserOption("WarnDynamicRefresh", !(bool)before);
                Assert.Equal(!(bool)before, api.GetUserOption("WarmDynamicRefresh"));
            }
            finally
            {
                api.SetUserOption("WarmDynamicRefresh", before);
            }

            // A name that matches no option makes GetUserOption throw FPMXLClientException instead
            // of returning a value.
            Assert.Throws<FPMXLClient.Common.FPMXLClientException>(() => api.GetUserOption("NoSuchOption"));
        }
    }
}
