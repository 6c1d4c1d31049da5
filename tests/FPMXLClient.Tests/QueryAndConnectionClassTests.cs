/*
 * Exercises a BW query opened on a Firefly connection. Its entity variable changes the data a
 * report over the query reads, and the ribbon button for all connections moves it from read to
 * change mode. On a NetWeaver connection, the Updates command reports that no update is available.
 * OnQueryReport opens the connection and the query and swaps the default report for one with
 * REVENUE against 2024.Q1. It disconnects and closes the book afterwards, even when the test
 * fails.
 */
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.Connection;
using Microsoft.Office.Core;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // The BW query's variable, the access mode of all queries and Updates on a NetWeaver connection. The query is opened as
    // QueryTests opens it (the logon of a Firefly connection stops at the platform's WPF query chooser).
    [Collection("AddIn")]
    public class QueryAndConnectionClassTests
    {
        private const string System = "Class=Firefly;ServerUrl=local;AppSetName=SAMPLE;Application=ZFIN_Q01";
        private const string Query = "ZFIN_Q01";
        private readonly AddInFixture _addIn;

        public QueryAndConnectionClassTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        private void OnQueryReport(System.Action<Excel.Worksheet> test)
        {
            var book = _addIn.App.Workbooks.Add();
            var descriptor = EPMAddInAutomation.GetConnectionDescriptor(System);
            ConnectionManager.CreateDefaultConnection(descriptor, new Credentials("admin", "sample-admin", null), true, null);
            try
            {
                string[] names = null, values = null;
                Api.OpenQuery(string.Empty, Query, null, ref names, ref values);
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                ((EPMAddInOOAutomation)Api).DeleteReportFromActiveSheet(new[] { "000" }, true);
                // The replacement report fixes the layout with headers in A2 and B1, so B2 is the
                // single data cell the variable test reads.
                Api.CreateReport(sheet, System, "Revenue", "2024.Q1", 0, "REVENUE", 0, null);
                test(sheet);
            }
            finally
            {
                ConnectionManager.Disconnect(descriptor);
                book.Close(false);
            }
        }

        private bool SetEntity(string entity)
        {
            // SetQueryVariables takes the arrays by ref, and merges stays null here.
            string[] names = { "ZVAR_ENTITY" }, values = { entity };
            bool[] merges = null;
            return Api.SetQueryVariables(Query, ref names, ref values, ref merges);
        }

        [Fact]
        public void TheQueryVariableRestrictsTheQueryData()
        {
            OnQueryReport(sheet =>
            {
                var before = sheet.get_Range("B2").Value2;
                Assert.True(SetEntity("FR"));
                var fr = sheet.get_Range("B2").Value2;
                Assert.True(SetEntity("US"));
                // The reads come before any change, with FR, and with US again. The first and last
                // both give 1200 because the query starts on US, and FR gives 800. The cell
                // follows each variable change without an explicit refresh.
                Assert.Equal(new object[] { 1200d, 800d, 1200d }, new[] { before, fr, sheet.get_Range("B2").Value2 });
            });
        }

        [Fact]
        public void TheAllConnectionsAccessModeButtonPutsAReadModeQueryIntoWriteMode()
        {
            OnQueryReport(sheet =>
            {
                // Read mode is set first so the button has a mode to switch; afterwards the query
                // must read back the change-mode constant.
                Assert.True(Api.SetAccessMode(Query, InvariantResources.AccessReadMode));
                _addIn.Connect.RibbonOnAction(new RibbonControl("ChangeAccessModeAllConnectionsButton"));
                Assert.Equal(InvariantResources.AccessChangeMode, Api.GetAccessMode(Query));
            });
        }

        // The update check takes the planning server's connection of either kind: it asks the server, as on a BPC10MS one.
        [Fact]
        public void UpdatesOnANetWeaverConnectionChecksTheServerForUpdates()
        {
            // This connection has the NetWeaver class; SilentConnect opens it, and the finally
            // closes it even if the dialog step fails.
            const string netWeaver = "Class=BPCNW10;AppSetName=SAMPLE;Application=Finance;ServerUrl=local";
            string told = null;
            Api.SilentConnect(netWeaver, "admin", "sample-admin");
            try
            {
                // The dialog's text is captured before OK closes it, and it is compared only after
                // the connection is closed.
                using (In("Auto update", form => told = MessageText(form), "OK"))
                    _addIn.Connect.RibbonOnAction(new RibbonControl("Updates"));
            }
            finally
            {
                Api.CloseConnection(netWeaver);
            }
            Assert.Equal("Auto update no available update", told);
        }
    }
}
