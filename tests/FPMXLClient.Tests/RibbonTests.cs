/*
 * Checks the ribbon XML held by the fixture against the Connect class that serves it. Callback
 * names are matched to public methods, labels and enabled states are asked of the started add-in's
 * Connect, and a new unstarted Connect serves as the contrast case.
 */
using System.Linq;
using Microsoft.Office.Core;
using Xunit;

namespace FPMXLClient.Tests
{
    [Collection("AddIn")]
    public class RibbonTests
    {
        private readonly AddInFixture _addIn;

        public RibbonTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        [Fact]
        public void TheRibbonNamesOnlyCallbacksThatConnectServes()
        {
            // Any attribute whose local name starts with "on" or "get" counts as a callback. A
            // name that Connect has no public method for makes GetMethod return null and fails the
            // test. NotEmpty stops a scan that found nothing from passing without checking
            // anything.
            var callbacks = _addIn.Ribbon.Descendants().SelectMany(e => e.Attributes())
                .Where(a => a.Name.LocalName.StartsWith("on") || a.Name.LocalName.StartsWith("get"))
                .Select(a => a.Value).Distinct().ToList();

            Assert.NotEmpty(callbacks);
            Assert.All(callbacks, name => Assert.NotNull(typeof(Connect).GetMethod(name)));
        }

        [Fact]
        public void ALabelComesFromTheCommandTableAndAnUnknownControlHasNone()
        {
            Assert.False(string.IsNullOrEmpty(_addIn.Connect.RibbonGetLabel(new RibbonControl("NewReportButton"))));
            Assert.True(string.IsNullOrEmpty(_addIn.Connect.RibbonGetLabel(new RibbonControl("NoSuchControl"))));
        }

        [Fact]
        public void TheRibbonIsDisabledUntilTheAddInHasStarted()
        {
            var notStarted = new Connect();

            Assert.False(notStarted.RibbonGetEnabled(new RibbonControl("AboutButton")));
            Assert.True(_addIn.Connect.RibbonGetEnabled(new RibbonControl("AboutButton")));
        }

        [Fact]
        public void TheLinkSymbolToggleKeepsItsStateInTheUserPreferences()
        {
            var toggle = new RibbonControl("DisplayLinkSymbol");
            // The toggle is flipped from whatever state the shared preferences hold, then set back
            // in finally. HideLinks ends up equal to the old pressed state, so pressed means links
            // are shown, the inverse of HideLinks.
            bool before = _addIn.Connect.RibbonGetPressed(toggle);
            try
            {
                _addIn.Connect.RibbonOnActionToggle(toggle, !before);
                Assert.Equal(!before, _addIn.Connect.RibbonGetPressed(toggle));
                Assert.Equal(before, FPMXLClient.Persistence.UserPreferenceHelperBase.HideLinks);
            }
            finally
            {
                _addIn.Connect.RibbonOnActionToggle(toggle, before);
            }
        }
    }
}
