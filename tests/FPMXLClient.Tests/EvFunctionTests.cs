using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // The worksheet functions typed in a cell as a user types them, computed through the add-in's hubs (TechnicalCategory).
    [Collection("AddIn")]
    public class EvFunctionTests
    {
        private const string Finance = "Class=BPC10MS;AppSetName=SAMPLE;Application=Finance;ServerUrl=local";

        private readonly AddInFixture _addIn;

        public EvFunctionTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private object Compute(string formula)
        {
            var cell = ((Excel.Worksheet)_addIn.App.ActiveWorkbook.ActiveSheet).get_Range("H1");
            cell.Formula = formula;
            return cell.Value;
        }

        private void Connected(System.Action test)
        {
            var api = Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);
            var book = _addIn.App.Workbooks.Add();
            api.SilentConnect(Finance, "admin", "sample-admin");
            try
            {
                test();
            }
            finally
            {
                api.CloseConnection(Finance);
                book.Close(false);
            }
        }

        [Fact]
        public void EvdesNamesTheModelFirstAndAnswersTheDescriptionOrNoDataForAnUnknownMember()
        {
            Connected(() =>
            {
                Assert.Equal("Net income", Compute("=EVDES(\"Finance\",\"NETINCOME\")"));
                Assert.Equal(FPMXLClient.Common.Properties.Resources.EVFunction_NoData, Compute("=EVDES(\"Finance\",\"NOSUCH\")"));
            });
        }

        [Fact]
        public void EvgetReadsTheServersValueOfTheMembersAndTheContextAndNamesAnUnknownMember()
        {
            Connected(() =>
            {
                Assert.Equal(800m, System.Convert.ToDecimal(Compute("=EVGET(\"Finance\",\"REVENUE\",\"FR\",\"2024.Q1\",\"ACTUAL\")")));
                Assert.Equal("Udfinvalid member name", Compute("=EVGET(\"Finance\",\"REVENUE\",\"NOSUCH\")"));
            });
        }

        [Fact]
        public void TheEnvironmentFunctionsAnswerTheServerTheModelAndTheEnvironmentDescriptions()
        {
            Connected(() =>
            {
                Assert.Equal("http://local/", Compute("=EVSVR(\"\")"));
                Assert.Equal("Sample finance model", Compute("=EVAPD(\"\")"));
                Assert.Equal("Sample environment", Compute("=EVASD(\"\")"));
            });
        }

        [Fact]
        public void EvdimFindsTheDimensionOfATypeAndTheContextMemberFunctionsItsContextMember()
        {
            Connected(() =>
            {
                Assert.Equal("Entity", Compute("=EVDIM(\"Finance\",\"E\")"));
                Assert.Equal("WORLD", Compute("=EVCVW(\"\",\"Entity\")"));
                Assert.Equal("WORLD", Compute("=EPMContextMember(\"\",\"Entity\")"));
            });
        }

        [Fact]
        public void EvtimAnswersTheMemberAnOffsetAwayOnItsLevelAndEvproAMembersProperty()
        {
            Connected(() =>
            {
                Assert.Equal("2024.Q2", Compute("=EVTIM(\"Finance\",\"2024.Q1\",1)"));
                Assert.Equal("EXPENSES", Compute("=EVPRO(\"Finance\",\"RENT\",\"PARENTH1\")"));
            });
        }
    }
}
