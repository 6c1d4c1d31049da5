using System.Collections.Generic;
using FPMXLClient.Connection;
using Xunit;

namespace FPMXLClient.Tests
{
    // A submit of a report whose connection is logged off (or closed) is refused as not open by the write through that
    // connection: nothing is written, the cell keeps its value, and after a new logon the same submit sends it.
    // The report is SubmitDataTests' (B3 the input cell of REVENUE, US, 2024.Q2).
    [Collection("AddIn")]
    public class LoggedOffSubmitTests
    {
        private const string Finance = LogonTests.Finance;
        private readonly AddInFixture _addIn;

        public LoggedOffSubmitTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        private List<string> Submit() => ReportConnectionStateTests.ClickAnswering(_addIn, "SubmitSheetDataButton");

        [Fact]
        public void ASubmitLoggedOffIsRefusedAsNotOpenAndSendsAfterANewLogon()
        {
            SubmitDataTests.WithInputCell(_addIn, sheet =>
            {
                Api.Logoff();
                sheet.get_Range("B3").Value2 = 1500d;

                Assert.Contains("The connection local - SAMPLE - Finance is not open.", Submit());
                Assert.Null(SubmitDataTests.Kept());
                Assert.Equal(1500d, sheet.get_Range("B3").Value2);

                // The report sends in the context of the connection opened now, as a new report would.
                Api.SilentConnect(Finance, "admin", "sample-admin");
                Api.SetContextMember(Finance, "Entity", "US");
                Submit();
                Assert.Equal(1500m, SubmitDataTests.Kept());
            });
        }

        [Fact]
        public void ASubmitThroughTheApiWithTheConnectionClosedIsRefused()
        {
            SubmitDataTests.WithInputCell(_addIn, sheet =>
            {
                Api.CloseConnection(Finance);
                sheet.get_Range("B3").Value2 = 1500d;

                Assert.Throws<InvalidConnectionException>(() => Api.SubmitWorkSheet(sheet));
                Assert.Null(SubmitDataTests.Kept());
            });
        }
    }
}
