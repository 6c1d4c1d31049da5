/*
 * Plays the custom members' manager, export wizard and import wizard through their dialogs.
 * WithExportedMembers builds two books on the Finance connection, adds GOODX and BADX to the first
 * through the manager, exports them to a temp file and hands both sheets and the file to a test.
 * Import then plays each wizard step with every sheet as destination, and returns the validity
 * marks and the summary lines. Expressions reads back the members a sheet holds. The marks depend
 * on what each book already holds, so a test's order of imports matters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;
using static FPMXLClient.Tests.DialogPlay;

namespace FPMXLClient.Tests
{
    // The custom-member export and import wizards (ribbon ExportCustomMembersButton, ImportCustomMembersButton), played as a user does.
    [Collection("AddIn")]
    public class CustomMemberImportExportTests
    {
        private readonly AddInFixture _addIn;

        public CustomMemberImportExportTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        /// <summary>
        /// Sends the ribbon id to the Excel host's Connect.
        /// </summary>
        private void Click(string id) => _addIn.Connect.RibbonOnAction(new Microsoft.Office.Core.RibbonControl(id));

        // Opens the manager on the sheet, lets the test act in it, then presses OK.
        private void InManager(Excel.Worksheet sheet, Action<Form> act)
        {
            using (In("Custom members manager", form =>
            {
                var tree = Find<TreeView>(form, "tvConnectionTree");
                // Roots are matched by the document their Tag wraps, and the first child is taken;
                // a sheet with no node, or with two, fails Single.
                tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => ((Office.IOfficeConnectionContainer)n.Tag).GetOfficeDocument() == sheet).Nodes[0];
                act(form);
            }, "buttonOk"))
                Click("ManageCustomMembersButton");
        }

        private List<string> Expressions(Excel.Worksheet sheet)
        {
            List<string> rows = null;
            // The third grid column holds each member's expression; Convert.ToString turns a null
            // cell into "".
            InManager(sheet, form => rows = Find<DataGridView>(form, "dgvData").Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[2].Value)).ToList());
            return rows;
        }

        // Adds the members (name, expression) to the sheet through the manager.
        private void AddMembers(Excel.Worksheet sheet, params (string name, string expression)[] members)
        {
            // One manager round for each member: open the manager, press Add, fill the editor,
            // then close both with OK.
            foreach (var member in members)
                using (In("New custom member", editor =>
                {
                    // Index 0 takes the first hierarchy listed.
                    Find<ComboBox>(editor, "Hierarchy").SelectedIndex = 0;
                    Find<TextBox>(editor, "MemberName").Text = member.name;
                    Find<TextBox>(editor, "Expression").Text = member.expression;
                }, "OK"))
                    InManager(sheet, form => Find<ToolStrip>(form, "ManagerToolStrip").Items["AddToolStripButton"].PerformClick());
        }

        // Plays the import of every member of the file into every sheet. Answers the validity step's member nodes (caption and
        // icon, in tree order), and the summary's lines, or null when the validity step does not let the wizard go on.
        private (string[] marks, string[] summary) Import(string file, bool allowUpdates, Connect connect = null)
        {
            string[] marks = null, summary = null;
            using (In("Custom member import wizard", form =>
            {
                var next = Find<Button>(form, "buttonNext");
                Find<TextBox>(form, "textBoxFile").Text = file;
                next.PerformClick();
                // Checks the file's root member node, which selects every member of the file.
                Find<TreeView>(form, "treeViewCustomMembers").Nodes[0].Checked = true;
                Find<CheckBox>(form, "checkBoxAllowUpdates").Checked = allowUpdates;
                next.PerformClick();
                // Every sheet node is checked, so both books are destinations.
                foreach (TreeNode sheet in Find<TreeView>(form, "tvConnectionTree").Nodes)
                    sheet.Checked = true;
                next.PerformClick();
                // Searches nested controls for the tree inside the validity control; the wizard's
                // destination tree has the same name.
                var validity = (TreeView)Find<Control>(form, "customMemberValidityUserControl").Controls.Find("tvConnectionTree", true)[0];
                // Members sit two levels below each root, so two SelectMany calls reach them; each
                // mark is caption plus icon key, such as "GOODX Valid".
                marks = validity.Nodes.Cast<TreeNode>().SelectMany(s => s.Nodes.Cast<TreeNode>()).SelectMany(c => c.Nodes.Cast<TreeNode>()).Select(n => n.Text + " " + n.ImageKey).ToArray();
                // With Next disabled, the wizard is cancelled and summary stays null.
                if (!next.Enabled)
                {
                    Find<Button>(form, "buttonCancel").PerformClick();
                    return;
                }
                next.PerformClick();
                // Splitting on '\n', then trimming, drops the '\r' and indentation; empty lines
                // are removed.
                summary = Find<TextBox>(form, "textBoxSummary").Text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()).ToArray();
                // The last Next ends the wizard.
                next.PerformClick();
            }, null))
                (connect ?? _addIn.Connect).RibbonOnAction(new Microsoft.Office.Core.RibbonControl("ImportCustomMembersButton"));
            return (marks, summary);
        }

        /// <summary>
        /// Good is REVENUE minus RENT; Bad names NOSUCH, which the model lacks.
        /// </summary>
        private const string Good = "[Account].[PARENTH1].[REVENUE]-[Account].[PARENTH1].[RENT]";
        private const string Bad = "[Account].[PARENTH1].[REVENUE]-[Account].[PARENTH1].[NOSUCH]";

        // Two books: the first defines GOODX and BADX (whose expression names a member the model does not have) and exports them.
        private void WithExportedMembers(Action<Excel.Worksheet, Excel.Worksheet, string> test)
        {
            // A fixed temp name, deleted in the finally block.
            var file = Path.Combine(Path.GetTempPath(), "cmv-custom-members.xml");
            var first = _addIn.App.Workbooks.Add();
            Excel.Workbook second = null;
            try
            {
                Connected(Api, () =>
                {
                    var firstSheet = (Excel.Worksheet)first.ActiveSheet;
                    Api.SetActiveConnection(firstSheet, Finance);
                    AddMembers(firstSheet, ("GOODX", Good), ("BADX", Bad));
                    using (In("Export Custom Members", form => Find<TextBox>(form, "FileName").Text = file, "buttonOk"))
                        Click("ExportCustomMembersButton");
                    second = _addIn.App.Workbooks.Add();
                    var secondSheet = (Excel.Worksheet)second.ActiveSheet;
                    // The sheet takes the connection; the change of active connection then stops on the WPF current-view bar
                    // (the platform's stop), which the call reports.
                    Record.Exception(() => Api.SetActiveConnection(secondSheet, Finance));
                    test(firstSheet, secondSheet, file);
                });
            }
            finally
            {
                // second is still null if the work fails before it is made.
                second?.Close(false);
                first.Close(false);
                File.Delete(file);
            }
        }

        [Fact]
        public void AMemberExportedFromOneSheetIsImportedIntoAnotherAndNotTwiceNorWithAnUnknownMember()
        {
            WithExportedMembers((firstSheet, secondSheet, file) =>
            {
                // Tree order is the first book's GOODX and BADX, then the second's. The first book
                // already has both (updates are off), and BADX names an unknown member, so only
                // the second book's GOODX is Valid.
                var (marks, summary) = Import(file, false);
                Assert.Equal(new[] { "GOODX Invalid", "BADX Invalid", "GOODX Valid", "BADX Invalid" }, marks);
                // The counts 3 and 1 in the two lines match the three Invalid marks and the one
                // Valid mark.
                Assert.Equal(2, summary.Length);
                Assert.Contains("3", summary[0]);
                Assert.Contains("1", summary[1]);
                // Only GOODX reaches the second book; the first book is unchanged.
                Assert.Equal(new[] { Good }, Expressions(secondSheet));
                Assert.Equal(new[] { Good, Bad }, Expressions(firstSheet));
                // Again: no member is valid anywhere now, so the step does not let the wizard go on.
                Assert.Null(Import(file, false).summary);
            });
        }

        [Fact]
        public void UpdatesAllowedMakeAnExistingMemberValidAndWithTheCheckOffAnUnknownMemberIsImported()
        {
            WithExportedMembers((firstSheet, secondSheet, file) =>
            {
                // With updates allowed, the first book's existing GOODX turns Valid, while BADX
                // stays Invalid in both books for its unknown member.
                Assert.Equal(new[] { "GOODX Valid", "BADX Invalid", "GOODX Valid", "BADX Invalid" }, Import(file, true).marks);
                // A static flag shared by the whole add-in; it is restored in the finally block so
                // later tests run with the check on.
                Common.FPMXlGlobals.CheckCustomMemberValidity = false;
                try
                {
                    // The first import already put GOODX in the second book, so with updates off
                    // every GOODX is Invalid; unchecked, BADX is Valid only where it is absent.
                    Assert.Equal(new[] { "GOODX Invalid", "BADX Invalid", "GOODX Invalid", "BADX Valid" }, Import(file, false).marks);
                }
                finally
                {
                    Common.FPMXlGlobals.CheckCustomMemberValidity = true;
                }
                // The second book now holds GOODX from the first import and BADX from the
                // unchecked one.
                Assert.Equal(new[] { Good, Bad }, Expressions(secondSheet));
            });
        }

        // Imported members are kept with the workbook, as the manager's are.
        [Fact]
        public void AnImportedMemberIsInTheSavedWorkbookReopened()
        {
            WithExportedMembers((firstSheet, secondSheet, file) =>
            {
                // Only GOODX reaches the second book, so the reopened book must hold just Good.
                Import(file, false);
                OptionsInFileTests.Reopened(_addIn.App, (Excel.Workbook)secondSheet.Parent, (opened, reopened) =>
                    Assert.Equal(new[] { Good }, ((OlapUtilities.OlapApplication)Connection.ConnectionManager.GetConnection(EPMAddInAutomation.GetConnectionDescriptor(Finance)).GetApplication("Finance")).GetAllCustomMembers(reopened).Select(m => m.Expression)));
            });
        }

        // A document's wrapper is made anew at each call: the step still finds the document chosen as destination.
        [Fact]
        public void AWordDocumentsValidityStepChecksItsMembers()
        {
            object missing = System.Reflection.Missing.Value;
            var file = Path.Combine(Path.GetTempPath(), "cmw-custom-members.xml");
            // Builds one CustomMember element; every member refers to Source key 0.
            Func<string, string, string> member = (name, expression) => $"<CustomMember SourceConnectionInfoKey='0' Dimension='Account' Hierarchy='PARENTH1' ID='[Account].[PARENTH1].[{name}]' Name='{name}' Caption='{name}' IsEnabled='true'><Expression>{expression}</Expression></CustomMember>";
            // The file is written by hand with a single source, not exported.
            File.WriteAllText(file, "<CustomMemberFile><Source Key='0' Connection='local - SAMPLE - Finance' WorksheetFullPath='Document1' />" + member("GOODX", Good) + member("BADX", Bad) + "</CustomMemberFile>");
            // A separate Word instance, distinct from the fixture's Excel.
            var word = new Microsoft.Office.Interop.Word.Application();
            try
            {
                WordPowerPointTokenTests.InOffice(_addIn, word, (connect, api) =>
                {
                    // Only this document is open, so the validity step lists two marks.
                    word.Documents.Add(ref missing, ref missing, ref missing, ref missing);
                    // GOODX is Valid because the document has no members yet; BADX is Invalid for
                    // its unknown member.
                    Assert.Equal(new[] { "GOODX Valid", "BADX Invalid" }, Import(file, false, connect).marks);
                });
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
