using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Common.Extensions;
using FPMXLClient.Connection;
using Xunit;

namespace FPMXLClient.Tests
{
    // A submit of a sheet with a Finance and a Headcount report, Headcount's connection closed: Finance's value is sent (and
    // no longer offered), Headcount's is refused as not open in its result and sent after a new logon.
    // The Finance report is SubmitDataTests' (B3 the input cell of REVENUE, US, 2024.Q2); F11 is Headcount's US, 2024.TOTAL.
    [Collection("AddIn")]
    public class OneConnectionClosedSubmitTests
    {
        private const string Headcount = "Class=BPC10MS;AppSetName=SAMPLE;Application=Headcount;ServerUrl=local";
        private static readonly Dictionary<string, string> Us = new Dictionary<string, string> { { "Entity", "US" }, { "Time", "2024.TOTAL" } };
        private readonly AddInFixture _addIn;

        public OneConnectionClosedSubmitTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        [Fact]
        public void TheOpenConnectionsReportIsSentAndTheClosedOnesRefusedAsNotOpen()
        {
            SubmitDataTests.WithInputCell(_addIn, sheet =>
            {
                Api.SilentConnect(Headcount, "admin", "sample-admin");
                try
                {
                    Assert.Equal("001", Api.CreateReport(sheet, Headcount, "HC US", "2024.TOTAL", 0, "US", 0, sheet.get_Range("E10")));
                    Api.CloseConnection(Headcount);
                    sheet.get_Range("B3").Value2 = 1500d;
                    sheet.get_Range("F11").Value2 = 44d;

                    var results = Api.SubmitWorkSheet(sheet).Cast<SubmitResult>().ToList();
                    Assert.Equal(1500m, SubmitDataTests.Kept());
                    Assert.Equal("The connection local - SAMPLE - Headcount is not open.", results.Single(r => r.Model == "Headcount").Messages.Single());
                    Assert.Equal(1, Api.GetReportsDataCountToSubmit(sheet));

                    Api.SilentConnect(Headcount, "admin", "sample-admin");
                    Api.SubmitWorkSheet(sheet);
                    Assert.Equal(44m, LocalServer.Instance.GetValue("SAMPLE", "Headcount", Us));
                }
                finally
                {
                    LocalServer.Instance.SetValue("SAMPLE", "Headcount", Us, 42m);
                    Api.CloseConnection(Headcount);
                }
            });
        }
    }
}
