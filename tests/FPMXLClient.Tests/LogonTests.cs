/*
 * Tests of logon through the automation object cover a right, a wrong and an expired password, a
 * session that times out, and what the worksheet functions return afterwards. GetConnectionStatus
 * reads 1 for an open connection and 0 for a closed one. Where a call blocks on a modal form, a
 * System.Windows.Forms.Timer answers or closes it. Its Tick runs through the message loop that the
 * modal form itself pumps on the test's thread. The tests that open Finance close it in a finally,
 * so the next test starts disconnected.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.UILayer.Forms;
using Xunit;

namespace FPMXLClient.Tests
{
    [Collection("AddIn")]
    public class LogonTests
    {
        /// <summary>
        /// Other test classes reuse this internal constant as their Finance connection.
        /// </summary>
        internal const string Finance = "Class=BPC10MS;AppSetName=SAMPLE;Application=Finance;ServerUrl=local";

        private readonly AddInFixture _addIn;

        public LogonTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        [Fact]
        public void AScriptedConnectWithTheRightPasswordOpensTheConnectionAndAWrongOneIsRefused()
        {
            var api = Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);
            try
            {
                Assert.ThrowsAny<Exception>(() => api.SilentConnect(Finance, "admin", "wrong"));
                // A refused password must also leave the status at 0, so a failed logon opens
                // nothing.
                Assert.Equal(0, api.GetConnectionStatus(Finance));

                api.SilentConnect(Finance, "admin", "sample-admin");
                Assert.Equal(1, api.GetConnectionStatus(Finance));
            }
            finally
            {
                api.CloseConnection(Finance);
            }

            // This is checked after the finally, which shows that CloseConnection brings the
            // status back to 0.
            Assert.Equal(0, api.GetConnectionStatus(Finance));
        }

        [Fact]
        public void LoggingOnWithAnExpiredPasswordAsksForANewOne()
        {
            var api = Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);
            string asked = null;
            // The timer is started before SilentConnect, so its ticks are already queued when the
            // change-password dialog blocks that call.
            using (var timer = new Timer { Interval = 200 })
            {
                // The add-in answers the request with its change-password dialog: read it, then cancel it.
                timer.Tick += (sender, e) =>
                {
                    var dialog = Application.OpenForms.OfType<ChangePasswordDialogForm>().FirstOrDefault(f => f.Visible);
                    // Ticks before the dialog is visible do nothing; the timer keeps ticking until
                    // the dialog appears.
                    if (dialog == null) return;
                    // Find with false searches only the dialog's direct children, and [0] throws
                    // if no panelMain is found; the texts of panelMain's children are joined with
                    // spaces.
                    asked = string.Join(" ", dialog.Controls.Find("panelMain", false)[0].Controls.Cast<Control>().Select(c => c.Text));
                    // Setting DialogResult on a modal form closes it, so the cancelled
                    // SilentConnect returns by throwing.
                    dialog.DialogResult = DialogResult.Cancel;
                };
                timer.Start();
                Assert.ThrowsAny<Exception>(() => api.SilentConnect(Finance, "expired", "sample-expired"));
            }

            // If no dialog ever appeared, asked stays null and Assert.Contains fails.
            Assert.Contains("expired has expired", asked);
            Assert.Equal(0, api.GetConnectionStatus(Finance));
        }

        [Fact]
        public void ASessionThatTimedOutIsClosedAtTheNextServerCall()
        {
            var api = Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);
            var book = _addIn.App.Workbooks.Add();
            try
            {
                api.SilentConnect(Finance, "timeout", "sample-timeout");
                api.SetActiveConnection(book.ActiveSheet, Finance);
                // The server ends the session of "timeout" after 2 seconds without a call.
                System.Threading.Thread.Sleep(2500);
                using (var timer = new Timer { Interval = 200 })
                {
                    // Every modal form open at a tick is closed, so RibbonOnAction can return
                    // whatever message it shows.
                    timer.Tick += (sender, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => f.Close());
                    timer.Start();
                    _addIn.Connect.RibbonOnAction(new Microsoft.Office.Core.RibbonControl("RefreshMetadatas"));
                }

                // A status of 0 shows that the refresh met the ended session and closed the
                // connection.
                Assert.Equal(0, api.GetConnectionStatus(Finance));
            }
            finally
            {
                api.CloseConnection(Finance);
                book.Close(false);
            }
        }

        // Past the time-out a worksheet function reads no data until a new logon, and one that meets the time-out
        // first leaves it to the ribbon's refresh, which tells it and closes the connection.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AfterATimeOutTheFunctionsReadNoDataUntilANewLogon(bool ribbon)
        {
            var api = Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);
            var book = _addIn.App.Workbooks.Add();
            try
            {
                var sheet = (Microsoft.Office.Interop.Excel.Worksheet)book.ActiveSheet;
                api.SilentConnect(Finance, "timeout", "sample-timeout");
                api.SetActiveConnection(sheet, Finance);
                api.CreateReport(sheet, Finance, "Rent", "2024.Q1", 0, "RENT", 0, null);
                sheet.get_Range("E1").Formula = "=EVGET(\"Finance\",\"SALARIES\",\"US\",\"2024.Q1\",\"ACTUAL\")";
                // E1 reads 500 while the session is live, which shows the functions read data
                // before the wait.
                Assert.Equal(500d, Convert.ToDouble(sheet.get_Range("E1").Value2));
                System.Threading.Thread.Sleep(2500);
                if (ribbon)
                    using (var timer = new Timer { Interval = 200 })
                    {
                        timer.Tick += (sender, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => f.Close());
                        timer.Start();
                        _addIn.Connect.RibbonOnAction(new Microsoft.Office.Core.RibbonControl("RefreshDefaultButton"));
                    }
                else
                    Assert.ThrowsAny<Exception>(() => api.RefreshActiveSheet());
                // Example: with ribbon true the status is 0, because the ribbon refresh closed the
                // connection; with ribbon false it is 1, because the throwing RefreshActiveSheet
                // left the connection open.
                Assert.Equal(ribbon ? 0 : 1, api.GetConnectionStatus(Finance));
                sheet.get_Range("E2").Formula = "=EVGET(\"Finance\",\"RENT\",\"US\",\"2024.Q1\",\"ACTUAL\")";
                // In both cases E2's EVGET returns a string instead of a number, so no data is
                // read past the time-out.
                Assert.IsType<string>(sheet.get_Range("E2").Value2);
                // The connection that a macro's time-out leaves open still tells its user and environment.
                sheet.get_Range("F1").Formula = "=EVUSR(\"Finance\")";
                sheet.get_Range("F2").Formula = "=EVAST(\"Finance\")";
                Assert.Equal(ribbon ? "Connection null" : "timeout", sheet.get_Range("F1").Value2);
                Assert.Equal(ribbon ? "Connection null" : "SAMPLE", sheet.get_Range("F2").Value2);
                // But the server's work status refuses it.
                sheet.get_Range("F3").Formula = "=EVLCK(\"Finance\",0)";
                Assert.Equal(ribbon ? "Udfnot abpcconnection" : "Udfno workstatus", sheet.get_Range("F3").Value2);
                // Only the connection left open needs a Logoff before the new SilentConnect; in
                // the ribbon case it is already closed.
                if (!ribbon)
                    api.Logoff();
                api.SilentConnect(Finance, "timeout", "sample-timeout");
                api.RefreshActiveSheet();
                // E2 reading 100 after the new logon and refresh shows that data reading is back.
                Assert.Equal(100d, Convert.ToDouble(sheet.get_Range("E2").Value2));
            }
            finally
            {
                api.CloseConnection(Finance);
                book.Close(false);
            }
        }

        [Fact]
        public void TheInformationFunctionsAnswerFromTheOpenConnection()
        {
            var api = Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);
            var functions = new TechnicalCategory();
            api.SilentConnect(Finance, "planner", "sample-planner");
            try
            {
                // EPMHubS 3 is EVUSR (the user of the connection), 5 is EVAPP (its model).
                Assert.Equal("planner", functions.EPMHubS(3, string.Empty, null, null, null));
                Assert.Equal("Finance", functions.EPMHubS(5, string.Empty, null, null, null));
            }
            finally
            {
                api.CloseConnection(Finance);
            }
        }
    }
}
