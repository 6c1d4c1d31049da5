using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FPMXLClient.Connection;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // A report reads and writes its data through its connection: logged off, it reads and writes nothing until a logon opens
    // the connection again; a session left idle past its time-out (user "timeout": 2 seconds) ends at the next data read or
    // write, which tells the user and closes the connection, as a metadata call does.
    [Collection("AddIn")]
    public class ReportConnectionStateTests
    {
        private const string Finance = LogonTests.Finance;
        private readonly AddInFixture _addIn;

        public ReportConnectionStateTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        // A new book with a report (the given account down, 2024.Q1 across, at A1) under Entity US, after a logon of the user.
        private void WithReport(string user, string account, System.Action<Excel.Worksheet> test)
        {
            var book = _addIn.App.Workbooks.Add();
            Api.SilentConnect(Finance, user, "sample-" + user);
            try
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                Api.SetActiveConnection(sheet, Finance);
                Api.SetContextMember(Finance, "Entity", "US");
                Assert.Equal("000", Api.CreateReport(sheet, Finance, account, "2024.Q1", 0, account, 0, null));
                test(sheet);
            }
            finally
            {
                Api.CloseConnection(Finance);
                book.Close(false);
            }
        }

        // Clicks the ribbon control, answering its dialogs (Yes to a question, OK to a message); answers the messages shown.
        private List<string> ClickAnswering(string id) => ClickAnswering(_addIn, id);

        internal static List<string> ClickAnswering(AddInFixture addIn, string id)
        {
            var shown = new List<string>();
            SubmitDataTests.Answering(() => addIn.Connect.RibbonOnAction(new RibbonControl(id)), form =>
            {
                var text = form.GetType().Name == "MessageBoxForm" ? DialogPlay.MessageText(form) : form.Text;
                shown.Add(text);
                return text.EndsWith("?") ? DialogResult.Yes : DialogResult.OK;
            });
            return shown;
        }

        [Fact]
        public void ALoggedOffReportReadsNothingUntilItsConnectionIsOpenedAgain()
        {
            WithReport("admin", "SALARIES", sheet =>
            {
                Assert.Equal(500d, sheet.get_Range("B2").Value2);
                Api.Logoff();
                sheet.get_Range("B2").Value2 = 2d;

                Assert.Throws<InvalidConnectionException>(() => Api.RefreshActiveSheet());
                Assert.Equal(2d, sheet.get_Range("B2").Value2);

                Api.ConnectAllReports("admin", "sample-admin");
                Api.RefreshActiveSheet();
                Assert.Equal(500d, sheet.get_Range("B2").Value2);
            });
        }

        [Fact]
        public void ARefreshAfterTheSessionTimedOutTellsTheUserAndClosesTheConnection()
        {
            WithReport("timeout", "SALARIES", sheet =>
            {
                sheet.get_Range("B2").Value2 = 3d;
                Thread.Sleep(2500);

                var shown = ClickAnswering("RefreshDefaultButton");

                Assert.Contains(shown, text => text.Contains("has timed out"));
                Assert.Equal(0, Api.GetConnectionStatus(Finance));
                Assert.Equal(3d, sheet.get_Range("B2").Value2);
            });
        }

        [Fact]
        public void ASubmitAfterTheSessionTimedOutWritesNothing()
        {
            var tuple = new Dictionary<string, string> { { "Account", "RENT" }, { "Entity", "US" }, { "Time", "2024.Q1" }, { "Category", "ACTUAL" } };
            WithReport("timeout", "RENT", sheet =>
            {
                Assert.Equal(100d, sheet.get_Range("B2").Value2);
                sheet.get_Range("B2").Value2 = 150d;
                Thread.Sleep(2500);
                try
                {
                    var shown = ClickAnswering("SubmitWorkbookDataButton");

                    Assert.Contains(shown, text => text.Contains("has timed out"));
                    Assert.Equal(100m, LocalServer.Instance.GetValue("SAMPLE", "Finance", tuple));
                    Assert.Equal(0, Api.GetConnectionStatus(Finance));
                }
                finally
                {
                    LocalServer.Instance.SetValue("SAMPLE", "Finance", tuple, 100m);
                }
            });
        }
    }
}
