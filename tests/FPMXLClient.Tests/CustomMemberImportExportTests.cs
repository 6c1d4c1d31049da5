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

        private void Click(string id) => _addIn.Connect.RibbonOnAction(new Microsoft.Office.Core.RibbonControl(id));

        // Opens the manager on the sheet, lets the test act in it, then presses OK.
        private void InManager(Excel.Worksheet sheet, Action<Form> act)
        {
            using (In("Custom members manager", form =>
            {
                var tree = Find<TreeView>(form, "tvConnectionTree");
                tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => ((Office.IOfficeConnectionContainer)n.Tag).GetOfficeDocument() == sheet).Nodes[0];
                act(form);
            }, "buttonOk"))
                Click("ManageCustomMembersButton");
        }

        private List<string> Expressions(Excel.Worksheet sheet)
        {
            List<string> rows = null;
            InManager(sheet, form => rows = Find<DataGridView>(form, "dgvData").Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[2].Value)).ToList());
            return rows;
        }

        [Fact]
        public void AMemberExportedFromOneSheetIsImportedIntoAnotherAndNotTwice()
        {
            const string expression = "[Account].[PARENTH1].[REVENUE]-[Account].[PARENTH1].[COGS]";
            var file = Path.Combine(Path.GetTempPath(), "cmx-custom-members.xml");
            var first = _addIn.App.Workbooks.Add();
            Excel.Workbook second = null;
            try
            {
                Connected(Api, () =>
                {
                    var firstSheet = (Excel.Worksheet)first.ActiveSheet;
                    Api.SetActiveConnection(firstSheet, Finance);
                    using (In("New custom member", editor =>
                    {
                        Find<ComboBox>(editor, "Hierarchy").SelectedIndex = 0;
                        Find<TextBox>(editor, "MemberName").Text = "MARGIN";
                        Find<TextBox>(editor, "Expression").Text = expression;
                    }, "OK"))
                        InManager(firstSheet, form => Find<ToolStrip>(form, "ManagerToolStrip").Items["AddToolStripButton"].PerformClick());

                    using (In("Export Custom Members", form => Find<TextBox>(form, "FileName").Text = file, "buttonOk"))
                        Click("ExportCustomMembersButton");

                    second = _addIn.App.Workbooks.Add();
                    var secondSheet = (Excel.Worksheet)second.ActiveSheet;
                    // The sheet takes the connection; the change of active connection then stops on the WPF current-view bar
                    // (the platform's stop), which the call reports.
                    Record.Exception(() => Api.SetActiveConnection(secondSheet, Finance));
                    string summary = null;
                    using (In("Custom member import wizard", form =>
                    {
                        var next = Find<Button>(form, "buttonNext");
                        Find<TextBox>(form, "textBoxFile").Text = file;
                        next.PerformClick();
                        Find<TreeView>(form, "treeViewCustomMembers").Nodes[0].Checked = true;
                        next.PerformClick();
                        // Both sheets: the second takes the member, the first (which has it) refuses it.
                        foreach (TreeNode sheet in Find<TreeView>(form, "tvConnectionTree").Nodes)
                            sheet.Checked = true;
                        next.PerformClick();
                        next.PerformClick();
                        summary = Find<TextBox>(form, "textBoxSummary").Text;
                    }, "buttonNext"))
                        Click("ImportCustomMembersButton");

                    Assert.Equal(new[] { expression }, Expressions(secondSheet));
                    Assert.Equal(new[] { expression }, Expressions(firstSheet));
                    Assert.Equal(2, summary.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Length);
                });
            }
            finally
            {
                second?.Close(false);
                first.Close(false);
                File.Delete(file);
            }
        }
    }
}
