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
                Assert.Equal(0, api.GetConnectionStatus(Finance));

                api.SilentConnect(Finance, "admin", "sample-admin");
                Assert.Equal(1, api.GetConnectionStatus(Finance));
            }
            finally
            {
                api.CloseConnection(Finance);
            }

            Assert.Equal(0, api.GetConnectionStatus(Finance));
        }

        [Fact]
        public void LoggingOnWithAnExpiredPasswordAsksForANewOne()
        {
            var api = Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);
            string asked = null;
            using (var timer = new Timer { Interval = 200 })
            {
                // The add-in answers the request with its change-password dialog: read it, then cancel it.
                timer.Tick += (sender, e) =>
                {
                    var dialog = Application.OpenForms.OfType<ChangePasswordDialogForm>().FirstOrDefault(f => f.Visible);
                    if (dialog == null) return;
                    asked = string.Join(" ", dialog.Controls.Find("panelMain", false)[0].Controls.Cast<Control>().Select(c => c.Text));
                    dialog.DialogResult = DialogResult.Cancel;
                };
                timer.Start();
                Assert.ThrowsAny<Exception>(() => api.SilentConnect(Finance, "expired", "sample-expired"));
            }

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
                    timer.Tick += (sender, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => f.Close());
                    timer.Start();
                    _addIn.Connect.RibbonOnAction(new Microsoft.Office.Core.RibbonControl("RefreshMetadatas"));
                }

                Assert.Equal(0, api.GetConnectionStatus(Finance));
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
