/*
 * Drives the custom members manager as a user would, by watching for windows and acting in each
 * one as it appears. Play starts a 50 ms WinForms timer and returns it, so the using block that
 * holds it is how long it keeps watching. On each tick it acts on the first visible form that
 * matches and has not been handled yet. InManager nests the ribbon click inside such a scope: it
 * selects a tree node, runs the test's action and presses OK. The test adds one member twice,
 * catching the editor and any message box in outer scopes, then opens the manager again to read
 * what was saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // The custom members manager (ribbon ManageCustomMembersButton) on the active sheet's connection, played as a user does.
    [Collection("AddIn")]
    public class CustomMembersTests
    {
        /// <summary>
        /// The same connection is logged on, made the sheet's active connection and closed, so all
        /// three calls must keep this exact string.
        /// </summary>
        private const string Finance = "Class=BPC10MS;AppSetName=SAMPLE;Application=Finance;ServerUrl=local";

        private readonly AddInFixture _addIn;

        public CustomMembersTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        /// <summary>
        /// A direct cast, so an add-in object of another type throws InvalidCastException rather
        /// than failing an assertion.
        /// </summary>
        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        // While the scope lasts, plays each window that the test names when it shows (a timer of its own per kind of window, as
        // a modal window that one opens runs its own loop).
        private static IDisposable Play(Func<Form, bool> which, Action<Form> play)
        {
            var played = new HashSet<Form>();
            // A WinForms timer ticks through the message loop on the UI thread, so it still ticks
            // while a modal dialog runs its own loop.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && !played.Contains(f) && which(f));
                // The set keeps a form that stays open over several ticks from being handled more
                // than once; a new window of the same kind is a new form and is handled again.
                if (form != null && played.Add(form))
                    play(form);
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Searches nested controls too; Single throws if no control or more than one control has
        /// that name.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        // Opens the manager on the sheet's connection, lets the test act in it, then presses OK.
        private void InManager(Action<Form> act)
        {
            using (Play(f => f is Forms.CustomMembersManagerDialog, form =>
            {
                var tree = Find<TreeView>(form, "tvConnectionTree");
                // Picks the first child of the first root node; an empty tree or a root with no
                // children makes the indexing throw.
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                act(form);
                // OK is pressed only after the test's action, so whatever it did is saved when the
                // manager closes.
                Find<Button>(form, "buttonOk").PerformClick();
            }))
                _addIn.Connect.RibbonOnAction(new Microsoft.Office.Core.RibbonControl("ManageCustomMembersButton"));
        }

        [Fact]
        public void AMemberAddedInTheManagerIsSavedOnOkAndTheSameOneAgainIsRefused()
        {
            var book = _addIn.App.Workbooks.Add();
            // The connection has to be logged on before it can become the sheet's active
            // connection.
            Api.SilentConnect(Finance, "admin", "sample-admin");
            var warnings = new List<string>();
            try
            {
                Api.SetActiveConnection((Excel.Worksheet)book.ActiveSheet, Finance);
                using (Play(f => f is Common.CustomMembersEditorDialog, editor =>
                {
                    // Each editor window gets the same hierarchy, name and expression, so the
                    // second Add submits a member that already exists.
                    Find<ComboBox>(editor, "Hierarchy").SelectedIndex = 0;
                    Find<TextBox>(editor, "MemberName").Text = "MARGIN";
                    Find<TextBox>(editor, "Expression").Text = "[Account].[PARENTH1].[REVENUE]-[Account].[PARENTH1].[COGS]";
                    Find<Button>(editor, "OK").PerformClick();
                }))
                using (Play(f => f.GetType().Name == "MessageBoxForm", box => { warnings.Add(box.Text); box.Close(); }))
                    InManager(form =>
                    {
                        // Two clicks open the editor twice; the message box scope records and
                        // closes the refusal of the second member.
                        var add = Find<ToolStrip>(form, "ManagerToolStrip").Items["AddToolStripButton"];
                        add.PerformClick();
                        add.PerformClick();
                    });

                string[] rows = null;
                // The second visit only reads column index 2 of every grid row; rows stays null if
                // the manager never shows.
                InManager(form => rows = Find<DataGridView>(form, "dgvData").Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[2].Value)).ToArray());
                // One row means the duplicate was not saved.
                Assert.Equal(new[] { "[Account].[PARENTH1].[REVENUE]-[Account].[PARENTH1].[COGS]" }, rows);
                Assert.Single(warnings);
            }
            finally
            {
                // Runs even when an assertion fails; the book is closed without saving.
                Api.CloseConnection(Finance);
                book.Close(false);
            }
        }
    }
}
