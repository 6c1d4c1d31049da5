/*
 * Drives Data Manager features through ribbon buttons and the dialogs they open. DialogPlay.In
 * answers each dialog by its title, filling controls and pressing the named button once the
 * wrapped click has run. One test runs a package link on a connection of the NetWeaver kind and
 * reads the status list. The other deletes a delta initialization and then lists them again.
 */
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;

namespace FPMXLClient.Tests
{
    [Collection("AddIn")]
    public class PackageLinkTests
    {
        /// <summary>
        /// Class=BPCNW10 selects the NetWeaver kind of connection, against the same SAMPLE set and
        /// local server as the other tests.
        /// </summary>
        private const string NetWeaver = "Class=BPCNW10;AppSetName=SAMPLE;Application=Finance;ServerUrl=local";

        private readonly AddInFixture _addIn;

        public PackageLinkTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        // Package links are the NetWeaver planning server's: on a connection of that kind to the local server, a link run
        // with the prompts of its packages answered shows in the links' status list.
        [Fact]
        public void APackageLinkRunOnANetWeaverConnectionShowsInTheLinksStatusList()
        {
            Api.SilentConnect(NetWeaver, "admin", "sample-admin");
            try
            {
                Api.SetActiveDataManagerConnection(NetWeaver);
                // Both answers are registered before the single click. The package's prompt dialog
                // gets the FILE value when the Run press in the link dialog asks for it, and the
                // link dialog is then closed with "Close".
                using (In("Monthly load", form => Find<TextBox>(form, "FILE").Text = "sales.csv", "OK"))
                using (In("Run package link", form =>
                {
                    Find<ListBox>(form, "PackageLinks").SelectedItem = "Monthly load - Clear, then import";
                    Find<Button>(form, "Run").PerformClick();
                }, "Close"))
                    _addIn.Connect.RibbonOnAction(new RibbonControl("RunPackageLinkMenuButton"));

                _addIn.Connect.RibbonOnAction(new RibbonControl("ViewPackageLinkStatusButton"));
                var statusList = Application.OpenForms.OfType<UIActions.PackageStatusDialog>().Single();
                // The first entry of the status list is read as the newest run.
                var newest = (string)statusList.Statuses[0];
                statusList.Close();
                Assert.EndsWith("admin  MonthlyLoad  Succeeded  CATEGORY=BUDGET, FILE=sales.csv, TRANSFORMATION=Import.xlsx", newest);
            }
            finally
            {
                // The connection is closed in finally even when a dialog or an assertion fails.
                Api.CloseConnection(NetWeaver);
            }
        }

        // The Data Manager's delta initializations are the server's; one deleted in the list is gone from the server.
        [Fact]
        public void ADeltaInitializationDeletedInTheListIsGoneFromTheServer()
        {
            Connected(Api, () =>
            {
                Api.SetActiveDataManagerConnection(Finance);
                // Opens the dialog and records the item texts as listed before organize acts, then
                // presses OK. A delete made by organize therefore only shows in the next call.
                string[] Listed(System.Action<Form> organize)
                {
                    string[] items = null;
                    using (In("Delta Initialization", form =>
                    {
                        items = Find<ListBox>(form, "DeltaInitializations").Items.Cast<object>().Select(i => Find<ListBox>(form, "DeltaInitializations").GetItemText(i)).ToArray();
                        organize(form);
                    }, "OK"))
                        _addIn.Connect.RibbonOnAction(new RibbonControl("OrganizeDeltaInitialization"));
                    return items;
                }

                // Two initializations are listed, and the second one is deleted.
                Assert.Equal(2, Listed(form =>
                {
                    Find<ListBox>(form, "DeltaInitializations").SelectedIndex = 1;
                    Find<Button>(form, "Delete").PerformClick();
                }).Length);
                // The second listing, which changes nothing, shows that only the first entry is
                // left on the server.
                Assert.Equal(new[] { "Finance  GL_ACTUALS  ERP100  admin  2024-03-31T22:00:00" }, Listed(form => { }));
            });
        }
    }
}
