/*
 * Opens the sample BW query through the automation API and checks what the API and ribbon read
 * back for it. The checks cover its access mode, the access-mode menu's toggle, the variables
 * prompt, and its variable values and connection. OnOpenedQuery creates a default connection for
 * the Firefly descriptor before OpenQuery. In a finally, it disconnects and closes the new book,
 * so each test starts with no query open.
 */
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.Connection;
using Microsoft.Office.Core;
using Xunit;

namespace FPMXLClient.Tests
{
    // BW queries of the local server opened through the automation API (OpenQuery). The logon of a Firefly connection
    // stops at the platform (its query chooser names WPF views), so the connection is opened through the connection manager.
    [Collection("AddIn")]
    public class QueryTests
    {
        private const string System = "Class=Firefly;ServerUrl=local;AppSetName=SAMPLE;Application=ZFIN_Q01";
        private const string Query = "ZFIN_Q01";
        private readonly AddInFixture _addIn;

        public QueryTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        /// <summary>
        /// IsAssignableFrom fails the test with an assertion message if the COM add-in object is
        /// not the automation class, rather than throwing a cast exception.
        /// </summary>
        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        private void OnOpenedQuery(System.Action test)
        {
            var book = _addIn.App.Workbooks.Add();
            var descriptor = EPMAddInAutomation.GetConnectionDescriptor(System);
            ConnectionManager.CreateDefaultConnection(descriptor, new Credentials("admin", "sample-admin", null), true, null);
            try
            {
                // Null arrays pass no variable values to OpenQuery.
                string[] names = null, values = null;
                Api.OpenQuery(string.Empty, Query, null, ref names, ref values);
                test();
            }
            finally
            {
                ConnectionManager.Disconnect(descriptor);
                book.Close(false);
            }
        }

        [Fact]
        public void TheAccessModeSetThroughTheApiIsReadBack()
        {
            OnOpenedQuery(() =>
            {
                // A freshly opened query starts in change mode; switching to read mode must return
                // true and then read back.
                Assert.Equal(InvariantResources.AccessChangeMode, Api.GetAccessMode(Query));
                Assert.True(Api.SetAccessMode(Query, InvariantResources.AccessReadMode));
                Assert.Equal(InvariantResources.AccessReadMode, Api.GetAccessMode(Query));
            });
        }

        [Fact]
        public void TheAccessModeMenuListsTheQueryAndItsToggleSwitchesItToDisplay()
        {
            OnOpenedQuery(() =>
            {
                // The dynamic menu's content is XML. The query's element is found by its tag
                // attribute, and its id plus the query name make the control the toggle callback
                // receives, where false switches the query to read mode.
                var menu = XDocument.Parse(_addIn.Connect.RibbonGetContent(new RibbonControl("ChangeAccessModeDynamicMenu")));
                var toggle = menu.Root.Elements().Single(e => (string)e.Attribute("tag") == Query);
                _addIn.Connect.ChangeQueryAccessMode(new RibbonControl((string)toggle.Attribute("id"), Query), false);
                Assert.Equal(InvariantResources.AccessReadMode, Api.GetAccessMode(Query));
            });
        }

        [Fact]
        public void TheVariablesPromptOfTheActiveQuerySetsTheValueGivenInIt()
        {
            OnOpenedQuery(() =>
            {
                // A Windows Forms timer ticks on the UI thread while the modal prompt's message
                // loop runs, so it can fill the prompt that the ribbon click waits on.
                using (var timer = new Timer { Interval = 200 })
                {
                    timer.Tick += (sender, e) =>
                    {
                        var prompt = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                        // Ticks before the prompt appears just return and keep the timer running;
                        // once the prompt is found the timer stops, so it is filled only once.
                        if (prompt == null)
                            return;
                        timer.Stop();
                        // Find with searchAll true also looks in nested controls, and Single fails
                        // the test unless exactly one control carries the variable's name.
                        prompt.Controls.Find("ZVAR_ENTITY", true).Single().Text = "FR";
                        ((Button)prompt.AcceptButton).PerformClick();
                    };
                    timer.Start();
                    _addIn.Connect.RibbonOnAction(new RibbonControl("PromptActiveQuery"));
                }
                Assert.Equal("FR", Api.GetQueryVariableValue(Query, "ZVAR_ENTITY"));
            });
        }

        [Fact]
        public void AVariableSetThroughTheApiIsReadBackWithTheConnectionOfItsQuery()
        {
            OnOpenedQuery(() =>
            {
                // The query opens with US for its entity variable, before any value is set through
                // the API.
                Assert.Equal("US", Api.GetQueryVariableValue(Query, "ZVAR_ENTITY"));
                string[] names = { "ZVAR_ENTITY" }, values = { "FR" };
                bool[] merges = null;
                Assert.True(Api.SetQueryVariables(Query, ref names, ref values, ref merges));
                Assert.Equal("FR", Api.GetQueryVariableValue(Query, "ZVAR_ENTITY"));
                values = new[] { "XX" };
                // XX is rejected: SetQueryVariables returns false and the variable keeps FR.
                Assert.False(Api.SetQueryVariables(Query, ref names, ref values, ref merges));
                Assert.Equal("FR", Api.GetQueryVariableValue(Query, "ZVAR_ENTITY"));
                // The query's connection is named by the descriptor's persist name.
                Assert.Equal(EPMAddInAutomation.GetConnectionDescriptor(System).GetPersistName(), Api.GetQueryConnection(Query));
            });
        }
    }
}
