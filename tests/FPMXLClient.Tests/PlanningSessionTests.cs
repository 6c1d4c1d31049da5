using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // The planning session of an input-ready BW query (opened as QueryTests opens it): a transfer sends the typed value to
    // the session, which the sheet then shows and the server does not yet hold; commit writes it to the server, abort and
    // rollback drop it. The report on the query has REVENUE down and 2024.Q2 across at A1, under the context US, so B2 is
    // its input cell.
    [Collection("AddIn")]
    public class PlanningSessionTests
    {
        private const string System = "Class=Firefly;ServerUrl=local;AppSetName=SAMPLE;Application=ZFIN_Q01";
        private readonly AddInFixture _addIn;

        public PlanningSessionTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        private static decimal? Kept() => SubmitDataTests.Kept();

        private void Click(string id) => _addIn.Connect.RibbonOnAction(new RibbonControl(id));

        private void OnQueryReport(System.Action<Excel.Worksheet> test)
        {
            var book = _addIn.App.Workbooks.Add();
            var descriptor = EPMAddInAutomation.GetConnectionDescriptor(System);
            ConnectionManager.CreateDefaultConnection(descriptor, new Credentials("admin", "sample-admin", null), true, null);
            try
            {
                string[] names = null, values = null;
                Api.OpenQuery(string.Empty, "ZFIN_Q01", null, ref names, ref values);
                Api.SetContextMember(System, "Entity", "US");
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                ((EPMAddInOOAutomation)Api).DeleteReportFromActiveSheet(new[] { "000" }, true); // the query's default report, made by OpenQuery
                Assert.Equal("000", Api.CreateReport(sheet, System, "Revenue", "2024.Q2", 0, "REVENUE", 0, null));
                test(sheet);
            }
            finally
            {
                LocalServer.Instance.SetValue("SAMPLE", "Finance", SubmitDataTests.Revenue, null);
                ConnectionManager.Disconnect(descriptor);
                book.Close(false);
            }
        }

        private void Transfer(Excel.Worksheet sheet, double value)
        {
            sheet.get_Range("B2").Value2 = value;
            SubmitDataTests.Answering(() => Click("TransferWorksheet"), form => form.GetType().Name == "MessageBoxForm" ? DialogResult.Yes : DialogResult.OK);
            Api.RefreshActiveSheet();
        }

        [Fact]
        public void ATransferredValueIsShownAndCommittingItWritesItToTheServer()
        {
            OnQueryReport(sheet =>
            {
                Transfer(sheet, 700d);
                Assert.Equal(700d, sheet.get_Range("B2").Value2);
                Assert.Null(Kept());
                Click("CommitChangesButton");
                Assert.Equal(700m, Kept());
            });
        }

        [Fact]
        public void AbortAndRollbackDropTheTransferredValue()
        {
            OnQueryReport(sheet =>
            {
                Transfer(sheet, 300d);
                Click("AbortChangesButton");
                Api.RefreshActiveSheet();
                Assert.Null(sheet.get_Range("B2").Value2);
                Transfer(sheet, 400d);
                Click("TransferRollback");
                Api.RefreshActiveSheet();
                Assert.Null(sheet.get_Range("B2").Value2);
                Assert.Null(Kept());
            });
        }
    }
}
