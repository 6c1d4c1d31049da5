/*
 * Tests the add-in's automation object against a live Excel instance and the local sample server:
 * extension loading, the connection stored on a sheet, the Data Manager and books connections, an
 * action set pushed from a web page, the saved-connection listing, and the offline toggle. All
 * tests share one AddInFixture through the "AddIn" collection. Every test that opens a connection
 * closes it in a finally block, so later tests in the collection start disconnected.
 */
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Connection;
using FPMXLClient.ReportManagement;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection run one at a time, so they never race on the shared Excel
    /// instance or the add-in's connection state.
    /// </summary>
    [Collection("AddIn")]
    public class ConnectionTests
    {
        /// <summary>
        /// Reuses the connection string of the logon tests, so both classes connect to the same
        /// model.
        /// </summary>
        private const string Finance = LogonTests.Finance;
        private readonly AddInFixture _addIn;

        public ConnectionTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        /// <summary>
        /// Fails the test unless the add-in's COM object is an EPMAddInAutomation, and returns it
        /// already cast; it is re-read on every access.
        /// </summary>
        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        [Fact]
        public void TheStartLoadsTheConnectionExtensionsOfTheAddIn()
        {
            // Passes if at least one loaded extension comes from the assembly that defines
            // Connect, which is the add-in's own assembly.
            Assert.Contains(ConnectionManager.ExtensionManager.Extensions, e => e.GetType().Assembly == typeof(Connect).Assembly);
        }

        [Fact]
        public void TheConnectionSetOnASheetIsReadBackFromThatSheet()
        {
            var book = _addIn.App.Workbooks.Add();
            Api.SilentConnect(Finance, "admin", "sample-admin");
            try
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                Api.SetActiveConnection(sheet, Finance);
                // The sheet keeps the descriptor's persist name, not the connection string it was
                // given, so the expected value is built the same way.
                Assert.Equal(EPMAddInAutomation.GetConnectionDescriptor(Finance).GetPersistName(), Api.GetActiveConnection(sheet));
            }
            finally
            {
                Api.CloseConnection(Finance);
                book.Close(false);
            }
        }

        [Fact]
        public void TheDataManagerAndBooksAnswerTheConnectionTheyAreGiven()
        {
            Api.SilentConnect(Finance, "admin", "sample-admin");
            try
            {
                // The Data Manager commands take the one open planning connection when none is set.
                Assert.True(DataManagerModuleConnectionManager.Instance.Check());
                Assert.Equal(EPMAddInAutomation.GetConnectionDescriptor(Finance).GetPersistName(), Api.GetActiveDataManagerConnection());

                Api.SetActiveBooksConnection(Finance);
                Assert.Equal(EPMAddInAutomation.GetConnectionDescriptor(Finance).GetPersistName(), Api.GetActiveBooksConnection());
            }
            finally
            {
                Api.CloseConnection(Finance);
            }

            // Checked after the finally block: once the only connection is closed, the Data
            // Manager connection reads back as an empty string.
            Assert.Equal(string.Empty, Api.GetActiveDataManagerConnection());
        }

        [Fact]
        public void AnActionSetPushedByAWebPageRunsUpToTheCurrentViewPane()
        {
            string answer;
            // A Windows Forms timer ticks on this thread's message loop, so every 200 ms it closes
            // whatever modal dialog the pushed actions are waiting on; otherwise
            // PushActionsByValue would never return.
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (sender, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => f.Close());
                timer.Start();
                answer = Api.PushActionsByValue(
                    "<ActionLinkSet><ActionLink Name='RefreshActiveWorkBook' Type='TARGET' AppSet='SAMPLE' Model='Finance' Launched='true'/></ActionLinkSet>",
                    "en", "<SSO ServerUrl='local' User='admin' Password='sample-admin'/>");
            }

            // The actions run inside the current-view pane, a WPF view that Mono can't load: the platform's stop.
            Assert.Contains("VerticalPaneView", answer);
        }

        [Fact]
        public void TheAvailableConnectionsNameTheEnvironmentOfEachSavedConnection()
        {
            // The saved user connection is removed again in finally, so the user's list is the
            // same as before the test.
            var saved = FPMXLClient.Office.UserConnectionManager.CreateUserConnection(EPMAddInAutomation.GetConnectionDescriptor(Finance));
            FPMXLClient.Office.UserConnectionManager.Instance.Update(saved);
            try
            {
                // GetAllAvailableConnections is only on EPMAddInOOAutomation, so the same COM
                // object is checked and cast to that type instead.
                var answer = Assert.IsAssignableFrom<EPMAddInOOAutomation>(_addIn.ComAddIn.Object).GetAllAvailableConnections();
                Assert.Contains("<appSetName>SAMPLE</appSetName>", answer);
            }
            finally
            {
                FPMXLClient.Office.UserConnectionManager.Instance.Delete(saved);
            }
        }

        [Fact]
        public void GoingOfflinePutsTheWorkbookOfflineAndPressesTheToggle()
        {
            var book = _addIn.App.Workbooks.Add();
            // RibbonGetPressed reads the toggle's pressed state by its control id, as the ribbon
            // does when it redraws.
            var toggle = new RibbonControl("WorkOfflineButton");
            try
            {
                Api.GoOffline();
                Assert.True(EPMExcelWorkBookManager.WorkbookIsOffline(book));
                Assert.True(_addIn.Connect.RibbonGetPressed(toggle));

                // Going back online also leaves the add-in online for the tests that follow.
                Api.GoOnline();
                Assert.False(EPMExcelWorkBookManager.WorkbookIsOffline(book));
                Assert.False(_addIn.Connect.RibbonGetPressed(toggle));
            }
            finally
            {
                book.Close(false);
            }
        }
    }
}
