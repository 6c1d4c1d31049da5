/*
 * Drives the add-in through its ribbon callbacks and its automation object, using the fixture's
 * shared Excel and the local server. Each test reads button states from RibbonGetEnabled before
 * and after each step. Clicks go through RibbonOnAction the same way the ribbon calls them, and
 * any dialogs they raise are answered by SubmitDataTests.Answering. Most tests build their report
 * with SubmitDataTests.WithInputCell and read the stored value with SubmitDataTests.Kept. The
 * transfer test opens its own query connection, then resets the server cell, the connection and
 * the book in finally, so later tests of the collection start from the same state.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // Ribbon states and API calls: Commit/Abort follow a transfer's planning session, Lock/Unlock the selected
    // input cell, the Data Manager's Updates without a Data Manager connection, an offline book's submit,
    // SubmitAndRefreshWorkSheet() on the active sheet, and the totals option of a new report. The reports are
    // SubmitDataTests' (B3 is the input cell REVENUE, US, 2024.Q2) or, for a transfer, PlanningSessionTests' query.
    [Collection("AddIn")]
    public class RibbonStatesTests
    {
        /// <summary>
        /// Finance is opened and closed by the Data Manager test and Query by the transfer test.
        /// GetConnectionDescriptor turns Query into the descriptor that ConnectionManager creates
        /// and later disconnects.
        /// </summary>
        private const string Finance = "Class=BPC10MS;AppSetName=SAMPLE;Application=Finance;ServerUrl=local";
        private const string Query = "Class=Firefly;ServerUrl=local;AppSetName=SAMPLE;Application=ZFIN_Q01";
        private readonly AddInFixture _addIn;

        public RibbonStatesTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        /// <summary>
        /// The cast runs on each use, so a wrong object type throws InvalidCastException instead of
        /// failing an assertion.
        /// </summary>
        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        /// <summary>
        /// Only the id is passed. The answer therefore depends on the add-in's current state
        /// (connections, active sheet, selection), which is why tests reselect cells before asking.
        /// </summary>
        private bool Enabled(string id) => _addIn.Connect.RibbonGetEnabled(new RibbonControl(id));

        private void Click(string id) => _addIn.Connect.RibbonOnAction(new RibbonControl(id));

        /// <summary>
        /// Puts a new value in B2 and clicks TransferWorksheet. A MessageBoxForm is answered Yes
        /// and any other form OK, so the transfer reaches the planning session without stopping at
        /// a dialog.
        /// </summary>
        private void Transfer(Excel.Worksheet sheet, double value)
        {
            sheet.get_Range("B2").Value2 = value;
            SubmitDataTests.Answering(() => Click("TransferWorksheet"), form => form.GetType().Name == "MessageBoxForm" ? DialogResult.Yes : DialogResult.OK);
        }

        /// <summary>
        /// The asserts follow the buttons through their states in order: disabled before any
        /// transfer, both enabled once one waits, both disabled after Abort, and both disabled
        /// again after Commit. Only the committed 300 reaches the server, so Kept() reading 300
        /// also shows the aborted 700 was dropped.
        /// </summary>
        [Fact]
        public void CommitAndAbortAreEnabledWhileATransferWaitsInThePlanningSession()
        {
            var book = _addIn.App.Workbooks.Add();
            var descriptor = EPMAddInAutomation.GetConnectionDescriptor(Query);
            // The default connection must exist before OpenQuery and CreateReport, which look it
            // up by the query's name.
            ConnectionManager.CreateDefaultConnection(descriptor, new Credentials("admin", "sample-admin", null), true, null);
            try
            {
                string[] names = null, values = null;
                Api.OpenQuery(string.Empty, "ZFIN_Q01", null, ref names, ref values);
                Api.SetContextMember(Query, "Entity", "US");
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                ((EPMAddInOOAutomation)Api).DeleteReportFromActiveSheet(new[] { "000" }, true);
                Api.CreateReport(sheet, Query, "Revenue", "2024.Q2", 0, "REVENUE", 0, null);
                Assert.False(Enabled("CommitChangesButton"));
                Transfer(sheet, 700d);
                Assert.True(Enabled("CommitChangesButton") && Enabled("AbortChangesButton"));
                Click("AbortChangesButton");
                Assert.False(Enabled("CommitChangesButton") || Enabled("AbortChangesButton"));
                Transfer(sheet, 300d);
                Click("CommitChangesButton");
                Assert.False(Enabled("CommitChangesButton") || Enabled("AbortChangesButton"));
                Assert.Equal(300m, SubmitDataTests.Kept());
            }
            finally
            {
                // Runs even when an assert fails, because the local server is shared by every test
                // class in the AddIn collection. A leftover REVENUE value would change what their
                // Kept() calls read.
                LocalServer.Instance.SetValue("SAMPLE", "Finance", SubmitDataTests.Revenue, null);
                ConnectionManager.Disconnect(descriptor);
                book.Close(false);
            }
        }

        /// <summary>
        /// B3 is selected first because the lock buttons are judged on the selection. One LockCells
        /// click swaps which of the two is enabled.
        /// </summary>
        [Fact]
        public void LockCellsIsEnabledOnAnUnlockedInputCellAndUnlockCellsOnALockedOne()
        {
            SubmitDataTests.WithInputCell(_addIn, sheet =>
            {
                sheet.get_Range("B3").Select();
                Assert.True(Enabled("LockCells"));
                Assert.False(Enabled("UnlockCells"));
                Click("LockCells");
                Assert.False(Enabled("LockCells"));
                Assert.True(Enabled("UnlockCells"));
            });
        }

        /// <summary>
        /// Only a planning connection is open here, with no Data Manager one. Every message box
        /// text is collected, so the exact equality fails on an extra box, an error box, or a box
        /// other than the no-update message.
        /// </summary>
        [Fact]
        public void DataManagerUpdatesChecksThePlanningConnectionWithoutADataManagerConnection()
        {
            var book = _addIn.App.Workbooks.Add();
            Api.SilentConnect(Finance, "admin", "sample-admin");
            var shown = new List<string>();
            try
            {
                SubmitDataTests.Answering(() => Click("DataManagerUpdatesButton"), box => { shown.Add(DialogPlay.MessageText(box)); return DialogResult.OK; });
                Assert.Equal(new[] { Common.Properties.Resources.AutoUpdate_NoAvailableUpdate }, shown);
            }
            finally
            {
                Api.CloseConnection(Finance);
                book.Close(false);
            }
        }

        /// <summary>
        /// B3 is reselected after GoOffline and after GoOnline so the ribbon state is read for the
        /// current selection. While offline, both the button and an API submit leave the server
        /// empty (Kept() is null). The same 999 then arrives with the first submit made online.
        /// </summary>
        [Fact]
        public void AnOfflineBookSubmitsNothingUntilItIsOnlineAgain()
        {
            _addIn.App.Visible = true; // the add-in follows the connection's state only while Excel is visible
            try
            {
                SubmitDataTests.WithInputCell(_addIn, sheet =>
                {
                    sheet.get_Range("B3").Select();
                    Api.GoOffline();
                    sheet.get_Range("B3").Select();
                    Assert.False(Enabled("SubmitSheetDataButton"));
                    sheet.get_Range("B3").Value2 = 999d;
                    Api.SubmitWorkSheet(sheet);
                    Assert.Null(SubmitDataTests.Kept());
                    Api.GoOnline();
                    sheet.get_Range("B3").Select();
                    Assert.True(Enabled("SubmitSheetDataButton"));
                    Api.SubmitWorkSheet(sheet);
                    Assert.Equal(999m, SubmitDataTests.Kept());
                });
            }
            finally
            {
                // Restored in finally because the App is shared by every test in the collection.
                _addIn.App.Visible = false;
            }
        }

        /// <summary>
        /// With no sheet argument, the active sheet is the one submitted. Single asserts that
        /// exactly one result came back. B3 still reading 1234 after the refresh shows the stored
        /// value was read back into the cell.
        /// </summary>
        [Fact]
        public void SubmitAndRefreshWorkSheetWithoutASheetSubmitsTheActiveOne()
        {
            SubmitDataTests.WithInputCell(_addIn, sheet =>
            {
                sheet.get_Range("B3").Value2 = 1234d;
                var results = Api.SubmitAndRefreshWorkSheet();
                Assert.Single(results);
                Assert.Equal(1234m, SubmitDataTests.Kept());
                Assert.Equal(1234d, sheet.get_Range("B3").Value2);
            });
        }

        /// <summary>
        /// Report 000 is the one WithInputCell creates. Get and Set are called with the same report
        /// and flag arguments, so the second Get reads back what Set wrote.
        /// </summary>
        [Fact]
        public void TheTotalsOfANewReportAreNotAtTheTopUntilSet()
        {
            SubmitDataTests.WithInputCell(_addIn, sheet =>
            {
                Assert.False(Api.GetTotalAtTheTop(sheet, "000", false));
                Api.SetTotalAtTheTop(sheet, "000", false, true);
                Assert.True(Api.GetTotalAtTheTop(sheet, "000", false));
            });
        }
    }
}
