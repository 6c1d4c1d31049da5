/*
 * Checks that saving the data-analysis visibility preference changes what the ribbon callback
 * answers for the analysis group at once, and turns it back on afterwards.
 */
using FPMXLClient.Persistence;
using Microsoft.Office.Core;
using Xunit;

namespace FPMXLClient.Tests
{
    [Collection("AddIn")]
    public class VisibilityPreferenceTests
    {
        private readonly AddInFixture _addIn;

        public VisibilityPreferenceTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        // The visibility options dialog saves the preferences: the command table hears it at once, and the ribbon's group follows.
        [Fact]
        public void ASavedVisibilityPreferenceHidesItsRibbonGroupAtOnce()
        {
            var group = new RibbonControl("AnalysisGroup");
            // The ribbon XML must send this group's visibility through RibbonGetVisible, or the
            // callback's answer would never reach the ribbon.
            Assert.Contains(_addIn.Ribbon.Root.Descendants(), e => e.Name.LocalName == "group" && (string)e.Attribute("id") == group.Id && (string)e.Attribute("getVisible") == "RibbonGetVisible");
            Assert.True(_addIn.Connect.RibbonGetVisible(group));
            try
            {
                UserPreferenceHelperBase.VisibilityDataAnalysisAll = false;
                UserPreferenceHelperBase.Save();
                Assert.False(_addIn.Connect.RibbonGetVisible(group));
            }
            finally
            {
                // The preferences are static and shared by the collection, so they are restored
                // and saved even on failure; the last assert shows the callback follows a save
                // back too.
                UserPreferenceHelperBase.VisibilityDataAnalysisAll = true;
                UserPreferenceHelperBase.Save();
            }
            Assert.True(_addIn.Connect.RibbonGetVisible(group));
        }
    }
}
