using System.Linq;
using Microsoft.Office.Core;
using Xunit;

namespace FPMXLClient.Tests
{
    [Collection("AddIn")]
    public class RibbonLabelTests
    {
        private readonly AddInFixture _addIn;

        public RibbonLabelTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        // Every button that RibbonOnAction serves has its label in the command table (the active query's prompt is
        // named after the active query, and there is none here).
        [Fact]
        public void EveryButtonOfTheRibbonHasALabel()
        {
            var unlabelled = _addIn.Ribbon.Descendants()
                .Where(e => e.Name.LocalName == "button" && (string)e.Attribute("getLabel") == "RibbonGetLabel")
                .Select(e => (string)e.Attribute("id"))
                .Where(id => id != "PromptActiveQuery" && string.IsNullOrEmpty(_addIn.Connect.RibbonGetLabel(new RibbonControl(id))))
                .ToList();

            Assert.Empty(unlabelled);
        }
    }
}
