using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Forms.Classes;
using FPMXLClient.Office;
using Microsoft.Office.Core;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // A BW query of the local server opened through OpenQuery with a value for its variable on Category, a dimension with
    // no total member: its default report reads that value's data. The logon of a Firefly connection stops at the platform
    // (WPF), so the connection is opened through the connection manager, as QueryTests does. Also the BW connection that
    // the README's example seeds, opened in its editor from the connection manager.
    [Collection("AddIn")]
    public class QueryVariableCategoryTests
    {
        private const string System = "Class=Firefly;ServerUrl=local;AppSetName=SAMPLE;Application=ZFIN_Q01";
        private const string Query = "ZFIN_Q01";
        private readonly AddInFixture _addIn;

        public QueryVariableCategoryTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        // Opens the query with those variables on a new sheet and hands back what its default report shows in A2, B1 and B2,
        // and in B2 after a refresh, after the variables given then (if any) are set through the API.
        private object[] DefaultReportOf(string[] names, string[] values, string[] later = null)
        {
            var book = _addIn.App.Workbooks.Add();
            var descriptor = EPMAddInAutomation.GetConnectionDescriptor(System);
            ConnectionManager.CreateDefaultConnection(descriptor, new Credentials("admin", "sample-admin", null), true, null);
            try
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                Api.OpenQuery(string.Empty, Query, null, ref names, ref values);
                var shown = new[] { sheet.get_Range("A2").Value2, sheet.get_Range("B1").Value2, sheet.get_Range("B2").Value2 };
                bool[] merges = null;
                if (later != null)
                    Assert.True(Api.SetQueryVariables(Query, ref names, ref later, ref merges));
                Api.RefreshActiveSheet();
                return shown.Concat(new[] { sheet.get_Range("B2").Value2 }).ToArray();
            }
            finally
            {
                ConnectionManager.Disconnect(descriptor);
                book.Close(false);
            }
        }

        // What the server keeps for net income in 2024 of the entity and category.
        private static object NetIncome(string entity, string category) => (double)LocalServer.Instance.GetValue("SAMPLE", "Finance",
            new Dictionary<string, string> { { "Account", "NETINCOME" }, { "Entity", entity }, { "Time", "2024.TOTAL" }, { "Category", category } });

        [Fact]
        public void TheDefaultReportOfAQueryOpenedWithACategoryReadsThatCategory()
        {
            var budget = NetIncome("US", "BUDGET");
            Assert.Equal(new[] { "Net income", "Year 2024", budget, budget }, DefaultReportOf(new[] { "ZVAR_CATEGORY" }, new[] { "BUDGET" }));
            budget = NetIncome("WORLD", "BUDGET");
            Assert.Equal(new[] { "Net income", "Year 2024", budget, budget }, DefaultReportOf(new[] { "ZVAR_CATEGORY", "ZVAR_ENTITY" }, new[] { "BUDGET", "WORLD" }));
        }

        [Fact]
        public void TheDefaultReportFollowsTheCategorySetLaterThroughTheApi()
        {
            Assert.Equal(new[] { "Net income", "Year 2024", NetIncome("WORLD", "BUDGET"), NetIncome("WORLD", "ACTUAL") },
                DefaultReportOf(new[] { "ZVAR_CATEGORY", "ZVAR_ENTITY" }, new[] { "BUDGET", "WORLD" }, new[] { "ACTUAL", "WORLD" }));
        }

        [Fact]
        public void TheBWConnectionThatTheReadmeSeedsOpensInItsEditorWithItsSystem()
        {
            var readme = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(readme.FullName, "README.md")))
                readme = readme.Parent;
            var seeded = Regex.Match(File.ReadAllText(Path.Combine(readme.FullName, "README.md")), "UserConnection Name=\"BW\" ConnectionDescriptor=\"([^\"]*)\"").Groups[1].Value;
            var saved = UserConnectionManager.CreateUserConnection(EPMAddInAutomation.GetConnectionDescriptor(seeded));
            ((UserConnection)saved).Name = "BW";
            UserConnectionManager.Instance.Update(saved);
            string system = null;
            try
            {
                using (In("Edit connection", editor => system = Find<TextBox>(editor, "tbSystem").Text, "buttonCancel"))
                using (In("Connection manager", manager => manager.BeginInvoke(new Action(() =>
                {
                    var grid = Find<DataGridView>(manager, "dgvConnections");
                    var row = grid.Rows.Cast<DataGridViewRow>().Single(r => ((UserConnectionUIWrapper)r.DataBoundItem).UserConnection.Name == "BW");
                    grid.CurrentCell = row.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                    Find<Button>(manager, "btEdit").PerformClick();
                    Find<Button>(manager, "buttonCancel").PerformClick();
                })), null))
                    _addIn.Connect.RibbonOnAction(new RibbonControl("ManageConnectionsButton"));
            }
            finally
            {
                UserConnectionManager.Instance.Delete(saved);
            }
            Assert.Equal("SAMPLE", system);
        }
    }
}
