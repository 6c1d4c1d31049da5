/*
 * Drives the BI platform publish command for two users in turn. The admin context publishes a new
 * document, and the folder's list then holds it after the existing Plan.xlsx. The planner context
 * gets a warning dialog whose text is captured. Platform errors raised while setting each context
 * are dismissed, and the finally clears BOEData's static flags so later tests start without them.
 */
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.BOEIntegration;
using Microsoft.Office.Core;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;

namespace FPMXLClient.Tests
{
    [Collection("AddIn")]
    public class PublishTests
    {
        private readonly AddInFixture _addIn;

        public PublishTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        /// <summary>
        /// Builds the context XML from the user and password; the folder and language are the same
        /// for both users.
        /// </summary>
        private static string Context(string user, string password) =>
            "<BOEContext User='" + user + "' Password='" + password + "' Folder='Public Folders/Finance' Language='en'/>";

        // A new document opened from the BI platform's folder is published there when the user may publish in it; a user
        // without that right is told so.
        [Fact]
        public void AWorkbookIsPublishedToTheBIPlatformsFolderOnlyByAUserWithTheRight()
        {
            try
            {
                using (DismissPlatformError())
                    Api.InitializeBOEContext(Context("admin", "sample-admin"));
                var workbook = _addIn.App.ActiveWorkbook;
                string[] documents = null;
                using (In("Publish to the BI platform", form =>
                {
                    Find<TextBox>(form, "DocumentName").Text = "Forecast.xlsx";
                    Find<Button>(form, "Publish").PerformClick();
                    documents = Find<ListBox>(form, "Documents").Items.Cast<string>().ToArray();
                }, "Close"))
                    _addIn.Connect.RibbonOnAction(new RibbonControl("PublishWorkbookButton"));
                // The list is read inside the dialog after Publish was clicked, so it shows the
                // folder as it is after publishing.
                Assert.Equal(new[] { "Plan.xlsx", "Forecast.xlsx" }, documents);

                string told = null;
                using (DismissPlatformError())
                    Api.InitializeBOEContext(Context("planner", "sample-planner"));
                using (In("Err title warning", form => told = MessageText(form), "OK"))
                    _addIn.Connect.RibbonOnAction(new RibbonControl("PublishWorkbookButton"));
                // Distinct avoids closing the same workbook twice when the active workbook is
                // still the first one.
                foreach (var opened in new[] { _addIn.App.ActiveWorkbook, workbook }.Distinct())
                    opened.Close(false);
                Assert.Equal("Publication denied", told);
            }
            finally
            {
                // Both static flags are reset whatever the outcome, because static state outlives
                // this test within the shared collection.
                BOEData.ReferenceIsValid = BOEData.HasPublisReportRight = false;
            }
        }
    }
}
