using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Forms.Classes;
using FPMXLClient.Office;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    /// <summary>
    /// The advanced connection dialog as the user opens it from the connection manager: one of the sheet's two reports
    /// moves to another connection through the light dialog, and OK applies the move.
    /// </summary>
    [Collection("AddIn")]
    public class AdvancedConnectionDialogTests
    {
        private const string Finance = LogonTests.Finance;
        private const string Headcount = "Class=BPC10MS;AppSetName=SAMPLE;Application=Headcount;ServerUrl=local";
        private readonly AddInFixture _addIn;

        public AdvancedConnectionDialogTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInOOAutomation Api => Assert.IsAssignableFrom<EPMAddInOOAutomation>(_addIn.ComAddIn.Object);

        // Acts on each modal dialog in turn as it comes on top while the ribbon control runs; one left open is closed.
        private void Click(string control, params Tuple<Type, Action<Form>>[] steps)
        {
            int next = 0;
            var started = DateTime.Now;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                var top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
                if (top == null)
                    return;
                if (next < steps.Length && steps[next].Item1.IsInstanceOfType(top))
                {
                    var act = steps[next++].Item2;
                    top.BeginInvoke(new Action(() => act(top)));
                }
                else if ((DateTime.Now - started).TotalSeconds > 15)
                    top.Close();
            };
            timer.Start();
            try
            {
                _addIn.Connect.RibbonOnAction(new RibbonControl(control));
            }
            finally
            {
                timer.Dispose();
            }
            Assert.Equal(steps.Length, next);
        }

        private static Tuple<Type, Action<Form>> On<TForm>(Action<Form> act) where TForm : Form => Tuple.Create(typeof(TForm), act);

        private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        private static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes) =>
            nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));

        [Fact]
        public void AReportMovedToHeadcountLeavesFinanceOpenForTheOtherReport()
        {
            var book = _addIn.App.Workbooks.Add();
            Api.SilentConnect(Headcount, "admin", "sample-admin");
            Api.SilentConnect(Finance, "admin", "sample-admin");
            try
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                Assert.Equal("000", Api.CreateReport(sheet, Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null));
                Assert.Equal("001", Api.CreateReport(sheet, Finance, "Revenue", "2024.Q2", 0, "REVENUE", 0, sheet.Range["E10"]));

                Click("ManageConnectionsButton",
                    On<Forms.ConnectionManagerBasicDialog>(f => Find<Button>(f, "btAdvanced").PerformClick()),
                    On<Forms.ConnectionManagerAdvancedDialog>(f =>
                    {
                        var tree = Find<TreeView>(f, "tvConnectionTree");
                        tree.SelectedNode = Nodes(tree.Nodes).Single(n => n.Text == "Revenue");
                        Find<Button>(f, "btChangeConnection").PerformClick();
                    }),
                    On<Forms.ConnectionManagerLightDialog>(f =>
                    {
                        var grid = Find<DataGridView>(f, "dgvConnections");
                        var row = grid.Rows.Cast<DataGridViewRow>().Single(r => ((UserConnectionUIWrapper)r.DataBoundItem).UserConnection.Name.EndsWith("Headcount"));
                        grid.CurrentCell = row.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                        row.Selected = true;
                        Find<Button>(f, "buttonOk").PerformClick();
                    }),
                    On<Forms.ConnectionManagerAdvancedDialog>(f => Find<Button>(f, "buttonOk").PerformClick()));

                Assert.Equal(new[] { "001" }, Api.GetReportListFromConnection(sheet, Headcount));
                Assert.Equal(new[] { "000" }, Api.GetReportListFromConnection(sheet, Finance));
                Assert.Equal(1, Api.GetConnectionStatus(Finance));

                List<string> listed = null;
                Click("ManageConnectionsButton",
                    On<Forms.ConnectionManagerBasicDialog>(f => Find<Button>(f, "btAdvanced").PerformClick()),
                    On<Forms.ConnectionManagerAdvancedDialog>(f =>
                    {
                        listed = Nodes(Find<TreeView>(f, "tvConnectionTree").Nodes).Select(n => n.Text).ToList();
                        Find<Button>(f, "buttonCancel").PerformClick();
                    }),
                    On<Forms.ConnectionManagerBasicDialog>(f => Find<Button>(f, "buttonCancel").PerformClick()));

                Assert.Contains("Net income", listed);
                Assert.Contains("Revenue", listed);
                Assert.Equal(2, listed.Count(n => n.StartsWith("local - SAMPLE - ")));
            }
            finally
            {
                Api.CloseConnection(Headcount);
                Api.CloseConnection(Finance);
                book.Close(false);
            }
        }
    }
}
