using System.Windows.Forms;
using Microsoft.Office.Core;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // The jobs that reach members of the connection and of its model: the member selector of EVMBR, the work
    // status read by EVLCK, the server workbooks of EPMLink and EPMPathLink, the message of an error box and the
    // preferences applied to the current view. Each test runs connected to the local server on a new workbook.
    [Collection("AddIn")]
    public class ConnectionMembersTests
    {
        private readonly AddInFixture _addIn;

        public ConnectionMembersTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        private void Click(string id) => _addIn.Connect.RibbonOnAction(new RibbonControl(id));

        // Runs the test on a new sheet whose active connection is the sample model, as admin.
        private void OnSheet(System.Action<Excel.Worksheet> test)
        {
            var book = _addIn.App.Workbooks.Add();
            Connected(Api, () =>
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                Api.SetActiveConnection(sheet, Finance);
                try
                {
                    test(sheet);
                }
                finally
                {
                    book.Close(false);
                }
            });
        }

        // Double-clicks the cell with the double-click option on.
        private void DoubleClick(Excel.Range cell)
        {
            Api.SetUserOption("DoubleClick", true);
            try
            {
                cell.Select();
                _addIn.App.DoubleClick();
            }
            finally
            {
                Api.SetUserOption("DoubleClick", false);
            }
        }

        // Double-clicks an EVMBR cell of the Entity dimension on the member given and chooses France in the member selector.
        private void ChooseFranceInEvmbr(Excel.Range cell, string member)
        {
            cell.Formula = "=EVMBR(\"\",\"" + member + "\",\"\",\"Entity\")";
            using (In("Member Selector", form => Find<ListBox>(form, "Members").SelectedItem = "France", "OK"))
                DoubleClick(cell);
            Assert.Equal("=EVMBR(\"\",\"FR\",\"\",\"Entity\")", cell.Formula);
        }

        [Fact]
        public void ADoubleClickOnEvmbrOpensTheMemberSelectorAndWritesTheChosenMember()
        {
            OnSheet(sheet =>
            {
                ChooseFranceInEvmbr(sheet.get_Range("B2"), "US");
                Assert.Equal("FR", sheet.get_Range("B2").Value2);
            });
        }

        // The model refuses the mistyped member, so the selector starts on the dimension's default member.
        [Fact]
        public void ADoubleClickOnAMistypedEvmbrMemberOpensTheMemberSelectorOfItsDimension()
        {
            OnSheet(sheet => ChooseFranceInEvmbr(sheet.get_Range("B3"), "NOSUCH"));
        }

        [Fact]
        public void EvlckAnswersTheWorkStatusGivenToItsContext()
        {
            OnSheet(sheet =>
            {
                using (In("Work Status", form => Find<ComboBox>(form, "State").SelectedItem = "Submitted", "OK"))
                    Click("EditWorkstatusButton");
                sheet.get_Range("A1").Formula = "=EVLCK(\"Finance\",0)";
                sheet.get_Range("A2").Formula = "=EVLCK(\"Finance\",1)";
                Assert.Equal("Submitted", sheet.get_Range("A1").Value2);
                Assert.Equal("admin", sheet.get_Range("A2").Value2);
            });
        }

        // The user makes the open connection the one of the documents.
        private void ChooseFilesConnection()
        {
            using (In("Connection manager light", form => { }, "OK"))
                Click("ChangeFilesManagementConnection");
        }

        [Fact]
        public void AnErrorBoxShowsItsMessage()
        {
            OnSheet(sheet =>
            {
                ChooseFilesConnection();
                sheet.get_Range("A1").Formula = "=EPMLink(\"Finance\",\"Links/Missing.xlsx\",\"Nowhere\",\"\")";
                string shown = null;
                using (In("Addin evhot error", form => shown = MessageText(form), "OK"))
                    DoubleClick(sheet.get_Range("A1"));
                Assert.EndsWith("Missing.xlsx not found", shown);
            });
        }

        [Fact]
        public void EpmPathLinkOpensTheServerWorkbook()
        {
            OnSheet(sheet =>
            {
                ChooseFilesConnection();
                sheet.get_Range("A2").Formula = "=EPMPathLink(\"Finance\",\"Links/Detail.xlsx\",\"Go there\",\"\")";
                // The opened workbook's context goes to the current view, whose WPF pane stops on the platform.
                using (In("Err title general", form => { }, "OK"))
                    DoubleClick(sheet.get_Range("A2"));
                var opened = _addIn.App.ActiveWorkbook;
                Assert.Equal("Report detail", ((Excel.Worksheet)opened.ActiveSheet).get_Range("A1").Value2);
                opened.Close(false);
            });
        }

        // The add-in's log goes to the trace too: a listener keeps its lines while the user option is set.
        private sealed class LogLines : System.Diagnostics.TraceListener
        {
            public readonly System.Text.StringBuilder Text = new System.Text.StringBuilder();
            public override void Write(string message) => Text.Append(message);
            public override void WriteLine(string message) => Text.AppendLine(message);
        }

        [Fact]
        public void AUserOptionSetWithAConnectionAppliesToTheCurrentViewWithoutError()
        {
            OnSheet(sheet =>
            {
                var log = new LogLines();
                System.Diagnostics.Trace.Listeners.Add(log);
                try
                {
                    Api.SetUserOption("TopMostDialog", false);
                }
                finally
                {
                    System.Diagnostics.Trace.Listeners.Remove(log);
                    }
                Assert.DoesNotContain("RuntimeBinderException", log.Text.ToString());
            });
        }
    }
}
