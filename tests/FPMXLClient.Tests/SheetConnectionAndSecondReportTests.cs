using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Forms.Classes;
using Microsoft.Office.Core;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // Sheets with a connection and no report moved to another connection in the
    // advanced connection manager; formulas typed beside a sheet's second report that become its local members.
    [Collection("AddIn")]
    public class SheetConnectionAndSecondReportTests
    {
        private const string Headcount = "Class=BPC10MS;AppSetName=SAMPLE;Application=Headcount;ServerUrl=local";
        private readonly AddInFixture _addIn;

        public SheetConnectionAndSecondReportTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        // In the advanced dialog: selects the sheet's Finance node, changes it and picks the connection named so in the light dialog.
        private static void Change(Form advanced, string sheetName, string connection)
        {
            var tree = Find<TreeView>(advanced, "tvConnectionTree");
            tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == sheetName).Nodes.Cast<TreeNode>()
                .Single(n => (n.Tag as ConnectionUIWrapper)?.ConnectionDescriptor?.Equals(EPMAddInAutomation.GetConnectionDescriptor(Finance)) == true);
            using (In("Connection manager light", light =>
            {
                var grid = Find<DataGridView>(light, "dgvConnections");
                var row = grid.Rows.Cast<DataGridViewRow>().Single(r => ((UserConnectionUIWrapper)r.DataBoundItem).UserConnection.Name.EndsWith(connection));
                grid.CurrentCell = row.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                row.Selected = true;
            }, "buttonOk"))
                Find<Button>(advanced, "btChangeConnection").PerformClick();
        }

        // Sets the sheet's connection to Finance; the active report's change after it may stop at the platform (the task
        // pane's WPF view), which the call reports as its error once the connection is set.
        private void OnFinance(Excel.Worksheet sheet)
        {
            try
            {
                Api.SetActiveConnection(sheet, Finance);
            }
            catch (Common.FPMXLClientException)
            {
            }
            Assert.Equal(EPMAddInAutomation.GetConnectionDescriptor(Finance).GetPersistName(), Api.GetActiveConnection(sheet));
        }

        [Fact]
        public void TwoSheetsWithNoReportMoveToHeadcountAndReadIt()
        {
            var book = _addIn.App.Workbooks.Add();
            Api.SilentConnect(Headcount, "admin", "sample-admin");
            Connected(Api, () =>
            {
                try
                {
                    var first = (Excel.Worksheet)book.ActiveSheet;
                    var second = (Excel.Worksheet)book.Worksheets.Add(After: first);
                    foreach (var sheet in new[] { first, second })
                        OnFinance(sheet);
                    Api.SetContextMember(Headcount, "Entity", "FR");

                    using (In("Connection manager basic", basic => { }, "btAdvanced"))
                    using (In("Connection manager advanced", advanced =>
                    {
                        // Finance again is no change (the sheet stays on it); then each sheet moves to Headcount.
                        Change(advanced, first.Name, "Finance");
                        Change(advanced, first.Name, "Headcount");
                        Change(advanced, second.Name, "Headcount");
                    }, "buttonOk"))
                        _addIn.Connect.RibbonOnAction(new RibbonControl("ManageConnectionsButton"));

                    foreach (var sheet in new[] { first, second })
                    {
                        Assert.Equal(EPMAddInAutomation.GetConnectionDescriptor(Headcount).GetPersistName(), Api.GetActiveConnection(sheet));
                        sheet.Activate();
                        sheet.get_Range("B2").Formula = "=EPMContextMember(\"\",\"Entity\",\"\",TRUE)";
                        Assert.Equal("France", sheet.get_Range("B2").Value2);
                    }
                }
                finally
                {
                    book.Close(false);
                    try
                    {
                        Api.CloseConnection(Headcount);
                    }
                    catch (Common.FPMXLClientException)
                    {
                        // Headcount, the active connection, is closed; the change of the active one stops at the platform.
                    }
                }
            });
        }

        [Fact]
        public void FormulasTypedBesideTheSecondReportBecomeItsLocalMembers()
        {
            var book = _addIn.App.Workbooks.Add();
            Connected(Api, () =>
            {
                try
                {
                    var sheet = (Excel.Worksheet)book.ActiveSheet;
                    Api.SetActiveConnection(sheet, Finance);
                    Api.SetSheetOption(sheet, (int)FPMXLClient.AutoConnection.SheetOptionType.ActiveLocalMemberRecognition, true);
                    Api.CreateReport(sheet, Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null);
                    Api.CreateReport(sheet, Finance, "Second", "2024.Q1", 0, "NETINCOME", 0, sheet.get_Range("E1"));
                    foreach (var member in new[] { "A2", "E2" })
                    {
                        sheet.get_Range(member).Select();
                        Api.ExpandMember(member);
                    }

                    // A formula on the first report's rows is no member of the second.
                    sheet.get_Range("F5").Select();
                    sheet.get_Range("F5").Formula = "=B3-B4";
                    Assert.Null(sheet.get_Range("E5").Value2);
                    sheet.get_Range("F5").Formula = "=F3-F4";
                    sheet.get_Range("F6").Select();
                    sheet.get_Range("F6").Formula = "=F3+F4";

                    Assert.Equal("=EPMLocalMember(\"LM1\",\"LM1\",\"001\")", sheet.get_Range("E5").Formula);
                    Assert.Equal("=EPMLocalMember(\"LM2\",\"LM2\",\"001\")", sheet.get_Range("E6").Formula);
                    Assert.Equal(2600d, sheet.get_Range("F6").Value2);
                    Assert.Null(sheet.get_Range("A5").Value2);
                }
                finally
                {
                    book.Close(false);
                }
            });
        }
    }
}
