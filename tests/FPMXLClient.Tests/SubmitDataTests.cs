using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Connection;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // Data typed in the input cells of a report, sent to the local server by the ribbon's and the API's submit, and read
    // back by a refresh. The report (NETINCOME down, 2024.Q2 across at A1: the server keeps no actual under it) is expanded so that B3 is the input cell of
    // REVENUE; the context holds US (a base member: under WORLD no cell takes input) and ACTUAL. Each test takes the values it wrote away from the server again.
    [Collection("AddIn")]
    public class SubmitDataTests
    {
        private const string Finance = "Class=BPC10MS;AppSetName=SAMPLE;Application=Finance;ServerUrl=local";
        internal static readonly Dictionary<string, string> Revenue = new Dictionary<string, string>
        {
            { "Account", "REVENUE" }, { "Entity", "US" }, { "Time", "2024.Q2" }, { "Category", "ACTUAL" },
        };

        private readonly AddInFixture _addIn;

        public SubmitDataTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        internal static decimal? Kept() => LocalServer.Instance.GetValue("SAMPLE", "Finance", Revenue);

        private void WithInputCell(Action<Excel.Worksheet> test) => WithInputCell(_addIn, test);

        // A new book with the report on its sheet; closed, and the value kept for REVENUE taken away, after the test.
        internal static void WithInputCell(AddInFixture addIn, Action<Excel.Worksheet> test)
        {
            var api = (EPMAddInAutomation)addIn.ComAddIn.Object;
            var book = addIn.App.Workbooks.Add();
            api.SilentConnect(Finance, "admin", "sample-admin");
            try
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                api.SetContextMember(Finance, "Entity", "US");
                Assert.Equal("000", api.CreateReport(sheet, Finance, "Net income", "2024.Q2", 0, "NETINCOME", 0, null));
                api.ExpandMember("A2");
                test(sheet);
            }
            finally
            {
                LocalServer.Instance.SetValue("SAMPLE", "Finance", Revenue, null);
                api.CloseConnection(Finance);
                book.Close(false);
            }
        }

        // Runs the action while answering each modal dialog it opens with the answer for its type.
        internal static void Answering(Action action, Func<Form, DialogResult> answer)
        {
            EventHandler handler = (s, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && f.DialogResult == DialogResult.None);
                if (form != null)
                    form.DialogResult = answer(form);
            };
            Application.Idle += handler;
            try
            {
                action();
            }
            finally
            {
                Application.Idle -= handler;
            }
        }

        [Fact]
        public void TheSubmitButtonSendsTheChangedInputCellOnceConfirmed()
        {
            WithInputCell(sheet =>
            {
                sheet.get_Range("B3").Value2 = 1500d;
                var shown = new List<string>();
                Answering(() => _addIn.Connect.RibbonOnAction(new RibbonControl("SubmitSheetDataButton")), form =>
                {
                    shown.Add(form.GetType().Name + ":" + string.Join(",", form.Controls.OfType<ListBox>().SelectMany(l => l.Items.Cast<object>())));
                    return form is FPMXLClient.ReportManagement.DataManagementSubmitLog ? DialogResult.OK : DialogResult.Yes;
                });
                Assert.Equal(1500m, Kept());
                Assert.Equal(2, shown.Count);
                Assert.Contains("1 submitted, 0 rejected", shown[1]);
            });
        }

        [Fact]
        public void AValueSubmittedThroughTheApiComesBackAfterARefreshAndInASecondReport()
        {
            WithInputCell(sheet =>
            {
                sheet.get_Range("B3").Value2 = 1700d;
                Assert.Single(Api.SubmitWorkSheet(sheet));
                sheet.get_Range("B3").Value2 = 1d;
                Api.RefreshActiveSheet();
                Assert.Equal(1700d, sheet.get_Range("B3").Value2);
                Assert.Equal("001", Api.CreateReport(sheet, Finance, "Revenue", "2024.Q2", 0, "REVENUE", 0, sheet.get_Range("E10")));
                Assert.Equal(1700d, sheet.get_Range("F11").Value2);
            });
        }

        [Fact]
        public void AnInputCellThatHoldsNoNumberIsRejectedAndNotKept()
        {
            WithInputCell(sheet =>
            {
                sheet.get_Range("B3").Value2 = "abc";
                Assert.Equal(1, Api.GetReportsDataCountToSubmit(sheet));
                var result = (FPMXLClient.Common.Extensions.SubmitResult)Api.SubmitWorkSheet(sheet).Single();
                Assert.Equal(1, result.RejectCount);
                Assert.Null(Kept());
            });
        }
    }
}
