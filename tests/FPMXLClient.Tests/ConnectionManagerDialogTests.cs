/*
 * Drives the connection manager through its ribbon button, with a WinForms timer that answers each
 * modal dialog in turn, then checks the stored connections and the reports' connections. Click is
 * the core: each step pairs a test on the top modal form with an action, and steps are used
 * strictly in order. Click asserts that every step ran and returns the titles of any dialogs it
 * had to close. Save writes a named user connection to UserConnectionManager. Each test deletes
 * what it saved, or closes the connections and workbook it opened, in a finally, because the store
 * and the open connections are shared with the rest of the AddIn collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Connection;
using FPMXLClient.Forms.Classes;
using FPMXLClient.Office;
using Microsoft.Office.Core;
using Xunit;

namespace FPMXLClient.Tests
{
    /// <summary>
    /// The connection manager as the user opens it from the ribbon: the saved connections it lists, a new connection under a
    /// name already saved, the light dialog that the advanced dialog opens to change a connection.
    /// </summary>
    [Collection("AddIn")]
    public class ConnectionManagerDialogTests
    {
        /// <summary>
        /// Headcount differs from Finance only in Application, which gives a second connection on
        /// the same server and environment.
        /// </summary>
        private const string Finance = LogonTests.Finance;
        private const string Headcount = "Class=BPC10MS;AppSetName=SAMPLE;Application=Headcount;ServerUrl=local";
        private readonly AddInFixture _addIn;

        public ConnectionManagerDialogTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        // Plays the user in the modal dialogs that open while the ribbon control runs: each step acts on the dialog on top
        // once it is the one the step expects; a dialog left open after the steps is closed (and named in the answer).
        private List<string> Click(string control, params Tuple<Func<Form, bool>, Action<Form>>[] steps)
        {
            // Titles of dialogs that no step claimed and that the timeout closed.
            var leftOpen = new List<string>();
            // Index of the next step to run; steps never run out of order or twice.
            int next = 0;
            // A Forms timer ticks through the UI message loop, which a modal ShowDialog keeps
            // pumping, so ticks arrive while RibbonOnAction is blocked.
            var timer = new Timer { Interval = 100 };
            // The 15 seconds are measured from here for the whole Click, not for each step.
            var started = DateTime.Now;
            timer.Tick += (sender, e) =>
            {
                // The last visible modal form in OpenForms counts as the top dialog; between
                // dialogs no form is modal and the tick returns.
                var top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
                if (top == null)
                    return;
                // The step runs after the tick (a dialog it opens must not hold the timer's tick).
                if (next < steps.Length && steps[next].Item1(top))
                {
                    // next moves on before the action is queued, so a later tick cannot give the
                    // same step to the same form again.
                    var act = steps[next++].Item2;
                    top.BeginInvoke(new Action(() => act(top)));
                }
                else if ((DateTime.Now - started).TotalSeconds > 15)
                {
                    leftOpen.Add(top.Text);
                    top.Close();
                }
            };
            timer.Start();
            try
            {
                // Returns only when the ribbon action and every dialog it opened have returned.
                _addIn.Connect.RibbonOnAction(new RibbonControl(control));
            }
            finally
            {
                // Disposed even if the action throws, so no tick fires into later tests.
                timer.Dispose();
            }
            // Fails if an expected dialog never appeared; if 3 of 5 steps matched, it reports
            // expected 5, actual 3.
            Assert.Equal(steps.Length, next);
            return leftOpen;
        }

        /// <summary>
        /// Matches on the form's type, subclasses included, and hands the action the form already
        /// cast.
        /// </summary>
        private static Tuple<Func<Form, bool>, Action<Form>> On<TForm>(Action<TForm> act) where TForm : Form =>
            Tuple.Create<Func<Form, bool>, Action<Form>>(f => f is TForm, f => act((TForm)f));

        /// <summary>
        /// Matches message boxes by the runtime type name MessageBoxForm instead of a type check.
        /// </summary>
        private static Tuple<Func<Form, bool>, Action<Form>> OnMessage(Action<Form> act) =>
            Tuple.Create<Func<Form, bool>, Action<Form>>(f => f.GetType().Name == "MessageBoxForm", act);

        /// <summary>
        /// Searches nested controls as well; Single throws if the name is missing or shared.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        private static void Press(Form form, string button) => Find<Button>(form, button).PerformClick();

        /// <summary>
        /// Reads each row's name through its bound UserConnectionUIWrapper, so it works on any
        /// dialog whose grid is named dgvConnections, both basic and light.
        /// </summary>
        private static List<string> ListedNames(Form form) =>
            Find<DataGridView>(form, "dgvConnections").Rows.Cast<DataGridViewRow>().Select(r => ((UserConnectionUIWrapper)r.DataBoundItem).UserConnection.Name).ToList();

        private static IUserConnection Save(string connectionString, string name)
        {
            // Builds the user connection from the string's descriptor; Update stores it, and the
            // returned object is what Delete needs later.
            var userConnection = UserConnectionManager.CreateUserConnection(EPMAddInAutomation.GetConnectionDescriptor(connectionString));
            ((UserConnection)userConnection).Name = name;
            UserConnectionManager.Instance.Update(userConnection);
            return userConnection;
        }

        [Fact]
        public void TheSavedConnectionsAreListedWhenTheManagerOpensAgain()
        {
            var saved = new[] { Save(Finance, "Saved Finance"), Save(Headcount, "Saved Headcount") };
            try
            {
                List<string> listed = null;
                // If the basic dialog never shows, Click's step-count assertion fails before
                // listed, still null, is used.
                Click("ManageConnectionsButton", On<Forms.ConnectionManagerBasicDialog>(f => { listed = ListedNames(f); Press(f, "buttonCancel"); }));

                Assert.Contains("Saved Finance", listed);
                Assert.Contains("Saved Headcount", listed);
            }
            finally
            {
                // Both entries are deleted even when an assertion fails.
                Array.ForEach(saved, UserConnectionManager.Instance.Delete);
            }
        }

        [Fact]
        public void ANewConnectionUnderASavedNameIsRefusedWithTheDuplicateMessage()
        {
            // Saved as Planning, while the dialog below types planning, so the duplicate check is
            // tested case-insensitively.
            var saved = Save(Finance, "Planning");
            string message = null;
            try
            {
                var leftOpen = Click("ManageConnectionsButton",
                    On<Forms.ConnectionManagerBasicDialog>(f => Press(f, "btNewConnection")),
                    On<Forms.Connection.CreateEditConnectionDialog>(f =>
                    {
                        Find<TextBox>(f, "tbName").Text = "planning";
                        Find<TextBox>(f, "tbServerUrl").Text = "local";
                        Find<TextBox>(f, "tbEnvironment").Text = "SAMPLE";
                        Find<TextBox>(f, "tbModel").Text = "Headcount";
                        // OK should raise a warning box and keep the edit dialog open; the next
                        // steps answer both.
                        Press(f, "buttonOk");
                    }),
                    OnMessage(f => { message = f.Text + ": " + f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(f); f.Close(); }),
                    On<Forms.Connection.CreateEditConnectionDialog>(f => Press(f, "buttonCancel")),
                    On<Forms.ConnectionManagerBasicDialog>(f => Press(f, "buttonCancel")));

                // An empty list means the warning, the edit dialog and the manager were each
                // answered by a step, and none was closed by the timeout.
                Assert.Empty(leftOpen);
                // The text comes from the box's non-public msgbox_text field through reflection
                // and is prefixed with the caption, giving "Warning: " followed by the resource
                // text.
                Assert.Equal("Warning: " + Common.Properties.Resources.DuplicatedConnectionName, message);
                // Exactly one planning entry, in any case, must remain: the one saved above, so
                // the refused connection was not stored.
                Assert.Single(UserConnectionManager.Instance.LoadAllUserConnections(), uc => string.Equals(uc.Name, "planning", StringComparison.OrdinalIgnoreCase));
            }
            finally
            {
                // Removes every planning entry, not just the saved object, so a duplicate stored
                // by mistake is cleared too.
                UserConnectionManager.Instance.LoadAllUserConnections().Where(uc => string.Equals(uc.Name, "planning", StringComparison.OrdinalIgnoreCase)).ToList().ForEach(UserConnectionManager.Instance.Delete);
            }
        }

        [Fact]
        public void TheAdvancedDialogNamesTheSheetsConnectionAndItsLightDialogListsTheOpenConnections()
        {
            var book = _addIn.App.Workbooks.Add();
            // Finance, opened last, is the connection of the new sheet.
            Api.SilentConnect(Headcount, "admin", "sample-admin");
            // Opened after Headcount, so Finance becomes the new sheet's connection.
            Api.SilentConnect(Finance, "admin", "sample-admin");
            try
            {
                string connectionNode = null;
                List<string> offered = null;
                Click("ManageConnectionsButton",
                    On<Forms.ConnectionManagerBasicDialog>(f => Press(f, "btAdvanced")),
                    On<Forms.ConnectionManagerAdvancedDialog>(f =>
                    {
                        var tree = Find<TreeView>(f, "tvConnectionTree");
                        // Connection nodes sit one level below the roots; a node is picked when
                        // its wrapper's descriptor equals the one built from Finance, and the
                        // null-conditional skips nodes with other tags.
                        var node = tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>())
                            .First(n => (n.Tag as ConnectionUIWrapper)?.ConnectionDescriptor?.Equals(EPMAddInAutomation.GetConnectionDescriptor(Finance)) == true);
                        connectionNode = node.Text;
                        tree.SelectedNode = node;
                        // Opens the light dialog for the selected connection node.
                        Press(f, "btChangeConnection");
                    }),
                    On<Forms.ConnectionManagerLightDialog>(f => { offered = ListedNames(f); Press(f, "buttonCancel"); }),
                    On<Forms.ConnectionManagerAdvancedDialog>(f => Press(f, "buttonCancel")),
                    On<Forms.ConnectionManagerBasicDialog>(f => Press(f, "buttonCancel")));

                // An unsaved connection's node bears the connection's description (a saved one, its name).
                Assert.False(string.IsNullOrWhiteSpace(connectionNode));
                // Headcount, open but not saved, is offered under its descriptor's display name.
                Assert.Contains(EPMAddInAutomation.GetConnectionDescriptor(Headcount).GetDisplayName(), offered);
            }
            finally
            {
                Api.CloseConnection(Headcount);
                Api.CloseConnection(Finance);
                book.Close(false);
            }
        }

        /// <summary>
        /// Flattens the tree depth first, each node before its children, so a report node is found
        /// at any level.
        /// </summary>
        private static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes) =>
            nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));

        // One of the sheet's two reports moves to Headcount through the light dialog; OK applies the move.
        [Fact]
        public void AReportMovedToHeadcountLeavesFinanceOpenForTheOtherReport()
        {
            var book = _addIn.App.Workbooks.Add();
            Api.SilentConnect(Headcount, "admin", "sample-admin");
            Api.SilentConnect(Finance, "admin", "sample-admin");
            try
            {
                var sheet = (Microsoft.Office.Interop.Excel.Worksheet)book.ActiveSheet;
                Assert.Equal("000", Api.CreateReport(sheet, Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null));
                // Report ids count up per sheet, 000 and then 001; the second report is anchored
                // at E10.
                Assert.Equal("001", Api.CreateReport(sheet, Finance, "Revenue", "2024.Q2", 0, "REVENUE", 0, sheet.Range["E10"]));

                Click("ManageConnectionsButton",
                    On<Forms.ConnectionManagerBasicDialog>(f => Press(f, "btAdvanced")),
                    On<Forms.ConnectionManagerAdvancedDialog>(f =>
                    {
                        var tree = Find<TreeView>(f, "tvConnectionTree");
                        // Single requires exactly one node titled Revenue anywhere in the tree.
                        tree.SelectedNode = Nodes(tree.Nodes).Single(n => n.Text == "Revenue");
                        Press(f, "btChangeConnection");
                    }),
                    On<Forms.ConnectionManagerLightDialog>(f =>
                    {
                        var grid = Find<DataGridView>(f, "dgvConnections");
                        // The Headcount row is picked by name suffix; CurrentCell and Selected are
                        // both set because the grid keeps its current row and its selection
                        // separately.
                        var row = grid.Rows.Cast<DataGridViewRow>().Single(r => ((UserConnectionUIWrapper)r.DataBoundItem).UserConnection.Name.EndsWith("Headcount"));
                        grid.CurrentCell = row.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                        row.Selected = true;
                        Press(f, "buttonOk");
                    }),
                    On<Forms.ConnectionManagerAdvancedDialog>(f => Press(f, "buttonOk")));

                // The move is checked by report id: 001 is now under Headcount and 000 is still
                // under Finance.
                Assert.Equal(new[] { "001" }, ((EPMAddInOOAutomation)Api).GetReportListFromConnection(sheet, Headcount));
                Assert.Equal(new[] { "000" }, ((EPMAddInOOAutomation)Api).GetReportListFromConnection(sheet, Finance));
                // Finance, still used by report 000, must report status 1.
                Assert.Equal(1, Api.GetConnectionStatus(Finance));

                List<string> listed = null;
                Click("ManageConnectionsButton",
                    On<Forms.ConnectionManagerBasicDialog>(f => Press(f, "btAdvanced")),
                    On<Forms.ConnectionManagerAdvancedDialog>(f =>
                    {
                        // A second opening reads the node texts at every level to see the new
                        // tree.
                        listed = Nodes(Find<TreeView>(f, "tvConnectionTree").Nodes).Select(n => n.Text).ToList();
                        Press(f, "buttonCancel");
                    }),
                    On<Forms.ConnectionManagerBasicDialog>(f => Press(f, "buttonCancel")));

                Assert.Contains("Net income", listed);
                Assert.Contains("Revenue", listed);
                // Exactly two nodes start with the "local - SAMPLE - " description, so both
                // connections still appear with their reports.
                Assert.Equal(2, listed.Count(n => n.StartsWith("local - SAMPLE - ")));
            }
            finally
            {
                // Both connections and the book are closed even when an assertion fails.
                Api.CloseConnection(Headcount);
                Api.CloseConnection(Finance);
                book.Close(false);
            }
        }
    }
}
