/*
 * Submits two kinds of report, a workbook reopened by ReopenedCustomMemberRowTests and the
 * input-cell report of SubmitDataTests, then reads from the local server what each submit stored.
 * The first test clears both France cells in finally, since the server is shared by the whole
 * collection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Common.Extensions;
using FPMXLClient.Connection;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;

namespace FPMXLClient.Tests
{
    // Submits that read the data cache: a reopened report sends only what was changed after the opening, never a
    // custom member's cell; the submits "without cache" send every input cell, changed or not.
    [Collection("AddIn")]
    public class SavedBookSubmitTests
    {
        private readonly AddInFixture _addIn;

        public SavedBookSubmitTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        /// <summary>
        /// The full member address of a France cell for 2024.Q1 ACTUAL, in the form LocalServer's
        /// GetValue and SetValue take.
        /// </summary>
        private static Dictionary<string, string> France(string account) => new Dictionary<string, string>
        {
            { "Account", account }, { "Entity", "FR" }, { "Time", "2024.Q1" }, { "Category", "ACTUAL" },
        };

        [Fact]
        public void AReopenedReportSendsOnlyTheCellChangedSinceIntoTheCurrentContext()
        {
            try
            {
                ReopenedCustomMemberRowTests.ReopenedWithCustomMemberRow(_addIn, reopened =>
                {
                    Api.SilentConnect(Finance, "admin", "sample-admin");
                    Api.SetContextMember(Finance, "Entity", "FR");
                    reopened.get_Range("B4").Value2 = 7d;
                    reopened.get_Range("B5").Value2 = 9d;
                    // Two cells change but only one value is counted. RENT receives B4's 7 under
                    // the FR entity set just before, and SALARIES stays null on the server.
                    Assert.Equal(1, ((SubmitResult)Api.SubmitWorkSheet(reopened).Single()).SubmitCount);
                    Assert.Null(LocalServer.Instance.GetValue("SAMPLE", "Finance", France("SALARIES")));
                    Assert.Equal(7m, LocalServer.Instance.GetValue("SAMPLE", "Finance", France("RENT")));
                });
            }
            finally
            {
                LocalServer.Instance.SetValue("SAMPLE", "Finance", France("SALARIES"), null);
                LocalServer.Instance.SetValue("SAMPLE", "Finance", France("RENT"), null);
            }
        }

        [Fact]
        public void TheSubmitWithoutCacheSendsAnUnchangedInputCell()
        {
            Connected(Api, () => SubmitDataTests.WithInputCell(_addIn, sheet =>
            {
                // The server holds a value the report did not read: the unchanged empty cell sent takes it away.
                LocalServer.Instance.SetValue("SAMPLE", "Finance", SubmitDataTests.Revenue, 5m);
                var shown = new List<string>();
                // The confirmation box is answered Yes and the submit log OK, and each form's text
                // is recorded in order. "Save 1 value(s)" as the first text shows that the
                // unchanged B3 was still counted. Kept() being null afterwards shows that its
                // empty value replaced the 5 set above.
                SubmitDataTests.Answering(() => Api.SaveWorksheetDataWithoutCache(), form =>
                {
                    shown.Add(form is FPMXLClient.ReportManagement.DataManagementSubmitLog ? form.Text : MessageText(form));
                    return form is FPMXLClient.ReportManagement.DataManagementSubmitLog ? DialogResult.OK : DialogResult.Yes;
                });
                Assert.Equal("Save 1 value(s) to Finance?", shown.First());
                Assert.Null(SubmitDataTests.Kept());
            }));
        }
    }
}
