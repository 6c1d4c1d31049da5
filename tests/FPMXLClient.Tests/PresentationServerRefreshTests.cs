using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace FPMXLClient.Tests
{
    // Acceptance test (PowerPoint): the open/save container, the presentation's file and its kept options together. A
    // presentation with two data fields and RefreshOnOpen, saved to a team folder of the server, opens in a new PowerPoint
    // with its fields, refreshed at the open from the server's values, one of which changed in between.
    [Collection("AddIn")]
    public class PresentationServerRefreshTests
    {
        private readonly AddInFixture _addIn;

        public PresentationServerRefreshTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        [Fact]
        public void APresentationSavedToTheServerWithRefreshOnOpenOpensInANewPowerPointWithTheServersValuesOfTheOpen()
        {
            var first = new PowerPoint.Application();
            var second = new PowerPoint.Application();
            var shown = new List<string>();
            WordPowerPointTokenTests.InOffice(_addIn, first, (connect, api) =>
            {
                first.Presentations.Add().Slides.Add(1, PowerPoint.PpSlideLayout.ppLayoutBlank);
                PresentationFileTests.SetBudget("SALARIES", 620);
                PresentationFileTests.SetBudget("RENT", 80);
                PresentationFileTests.InsertData(connect, "Salaries");
                PresentationFileTests.InsertData(connect, "Rent");
                using (In("Sheet Options", form =>
                {
                    var options = Find<TabControl>(form, "tabs").TabPages.Cast<TabPage>().Single(p => p.Text == "Workbook Options").Controls.OfType<PropertyGrid>().Single().SelectedObject;
                    options.GetType().GetProperty("RefreshOnOpen").SetValue(options, true);
                }, "OK"))
                    connect.RibbonOnAction(new RibbonControl("PresentationOptionsButton"));
                using (In("Presentation", form =>
                {
                    Find<ComboBox>(form, "Teams").SelectedItem = "Company";
                    Find<TextBox>(form, "FileName").Text = "Forecast7";
                }, "OK"))
                    api.SaveToServerRootFolder();
            });
            PresentationFileTests.SetBudget("RENT", 85);
            WordPowerPointTokenTests.InOffice(_addIn, second, (connect, api) =>
            {
                api.OpenSpecificDocument("Forecast7.pptx", "COMPANY", string.Empty, string.Empty);
                shown.AddRange(PresentationFileTests.Texts(second.ActivePresentation));
            });
            Assert.Equal(new[] { "620", "85" }, shown);
        }
    }
}
