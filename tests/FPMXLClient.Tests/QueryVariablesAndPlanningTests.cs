/*
 * Opens the sample BW query with variable values passed to OpenQuery, checks the planning buttons
 * around a transfer rollback, and changes the access mode with Excel visible. OnConnection opens a
 * default connection on a new book and optionally shows Excel. Its finally sets the
 * SubmitDataTests.Revenue cell back to null, disconnects, hides Excel again and closes the book.
 * OpenQuery turns an alternating name, value list into the two arrays the API takes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.Connection;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // A BW query of the local server opened through OpenQuery with values for its variables; its planning session after a
    // rollback; its access mode changed while Excel is visible. The logon of a Firefly connection stops at the platform
    // (WPF), so the connection is opened through the connection manager, as QueryTests does.
    [Collection("AddIn")]
    public class QueryVariablesAndPlanningTests
    {
        private const string System = "Class=Firefly;ServerUrl=local;AppSetName=SAMPLE;Application=ZFIN_Q01";
        private const string Query = "ZFIN_Q01";
        private readonly AddInFixture _addIn;

        public QueryVariablesAndPlanningTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        /// <summary>
        /// Asks Connect for a control's enabled state through the same callback the ribbon uses.
        /// </summary>
        private bool Enabled(string id) => _addIn.Connect.RibbonGetEnabled(new RibbonControl(id));

        // A new book, visible or not, on an open connection to the BW system; the test opens the query.
        private void OnConnection(bool visible, Action<Excel.Worksheet> test)
        {
            var book = _addIn.App.Workbooks.Add();
            _addIn.App.Visible = visible;
            var descriptor = EPMAddInAutomation.GetConnectionDescriptor(System);
            ConnectionManager.CreateDefaultConnection(descriptor, new Credentials("admin", "sample-admin", null), true, null);
            try
            {
                test((Excel.Worksheet)book.ActiveSheet);
            }
            finally
            {
                LocalServer.Instance.SetValue("SAMPLE", "Finance", SubmitDataTests.Revenue, null);
                ConnectionManager.Disconnect(descriptor);
                _addIn.App.Visible = false;
                book.Close(false);
            }
        }

        private void OpenQuery(params string[] variables)
        {
            // Even positions are names and odd ones are values, so an odd count leaves one more
            // name than values. For example, "ZVAR_ENTITY", "FR", "ZVAR_CATEGORY" gives names
            // (3+1)/2 = 2 slots and values 3/2 = 1. An empty list passes null for both.
            string[] names = variables.Length == 0 ? null : new string[(variables.Length + 1) / 2], values = variables.Length == 0 ? null : new string[variables.Length / 2];
            // i/2 is the pair index, so i = 2 goes to names[1] and i = 3 goes to values[1].
            for (int i = 0; i < variables.Length; i++)
                (i % 2 == 0 ? names : values)[i / 2] = variables[i];
            Api.OpenQuery(string.Empty, Query, null, ref names, ref values);
        }

        [Fact]
        public void OpenQueryOpensTheQueryWithTheValuesGivenForItsVariables()
        {
            OnConnection(false, sheet =>
            {
                // The mismatched arrays built from three arguments must make OpenQuery throw, with
                // this text somewhere in the exception's ToString, which includes inner
                // exceptions.
                var mismatch = Assert.ThrowsAny<Exception>(() => OpenQuery("ZVAR_ENTITY", "FR", "ZVAR_CATEGORY"));
                Assert.Contains("Names Array does not match with Values Array", mismatch.ToString());
                OpenQuery("ZVAR_ENTITY", "FR", "ZVAR_CATEGORY", "ACTUAL");
                Assert.Equal("FR", Api.GetQueryVariableValue(Query, "ZVAR_ENTITY"));
                Assert.Equal("ACTUAL", Api.GetQueryVariableValue(Query, "ZVAR_CATEGORY"));
                // 800 is the REVENUE of 2024.Q1 read with the variables set, the same figure the
                // FR read in QueryAndConnectionClassTests gives.
                Assert.Equal(800m, LocalServer.ReadValue(EPMAddInAutomation.GetConnectionDescriptor(System),
                    new Dictionary<string, string> { { "Account", "REVENUE" }, { "Time", "2024.Q1" } }));
            });
        }

        [Fact]
        public void AfterATransferRollbackCommitAndAbortAreDisabled()
        {
            OnConnection(true, sheet =>
            {
                OpenQuery();
                Api.SetContextMember(System, "Entity", "US");
                ((EPMAddInOOAutomation)Api).DeleteReportFromActiveSheet(new[] { "000" }, true);
                Api.CreateReport(sheet, System, "Revenue", "2024.Q2", 0, "REVENUE", 0, null);
                // A rollback with nothing transferred must leave both buttons disabled.
                _addIn.Connect.RibbonOnAction(new RibbonControl("TransferRollback")); // nothing transferred yet
                Assert.False(Enabled("CommitChangesButton") || Enabled("AbortChangesButton"));
                sheet.get_Range("B2").Value2 = 400d;
                // Dialogs raised by the transfer are answered Yes for the message box form and OK
                // for any other form.
                SubmitDataTests.Answering(() => _addIn.Connect.RibbonOnAction(new RibbonControl("TransferWorksheet")),
                    form => form.GetType().Name == "MessageBoxForm" ? DialogResult.Yes : DialogResult.OK);
                // A transfer enables both commit and abort, and the rollback that follows must
                // disable them again.
                Assert.True(Enabled("CommitChangesButton") && Enabled("AbortChangesButton"));
                _addIn.Connect.RibbonOnAction(new RibbonControl("TransferRollback"));
                Assert.False(Enabled("CommitChangesButton") || Enabled("AbortChangesButton"));
            });
        }

        [Fact]
        public void ReadModeAndTheAllConnectionsButtonChangeTheAccessModeWithExcelVisible()
        {
            OnConnection(true, sheet =>
            {
                OpenQuery();
                var shown = new List<string>();
                // Every form shown during these calls is recorded and dismissed with OK, and the
                // test expects none to appear with Excel visible.
                SubmitDataTests.Answering(() =>
                {
                    Assert.True(Api.SetAccessMode(Query, InvariantResources.AccessReadMode));
                    Assert.Equal(InvariantResources.AccessReadMode, Api.GetAccessMode(Query));
                    // Setting read mode again returns false, since the query is already in that
                    // mode.
                    Assert.False(Api.SetAccessMode(Query, InvariantResources.AccessReadMode)); // in read mode already
                    _addIn.Connect.RibbonOnAction(new RibbonControl("ChangeAccessModeAllConnectionsButton"));
                }, form => { shown.Add(form.Text); return DialogResult.OK; });
                Assert.Empty(shown);
                // The all-connections button must switch the read-mode query back to change mode.
                Assert.Equal(InvariantResources.AccessChangeMode, Api.GetAccessMode(Query));
            });
        }
    }
}
