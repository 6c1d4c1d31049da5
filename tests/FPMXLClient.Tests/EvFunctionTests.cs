/*
 * Enters the add-in's worksheet functions into H1 of the active sheet and reads back what they
 * compute. Most tests run inside Connected, which adds a workbook, connects silently to the local
 * Finance model and always closes both. The answers come from the local server's sample data and
 * from the connection's context, where Entity is WORLD. Tests that change user options or the
 * submit flag read the old values first and set them back afterwards.
 */
using System.Linq;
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

        /// <summary>
        /// Reading Value right after setting Formula returns the computed result; H1 is reused, so
        /// each call replaces the previous formula, and it lies away from the cells the tests fill
        /// (A1, A2, B2 to B5, C5).
        /// </summary>
        private object Compute(string formula)
        {
            var cell = ((Excel.Worksheet)_addIn.App.ActiveWorkbook.ActiveSheet).get_Range("H1");
            cell.Formula = formula;
            return cell.Value;
        }

        /// <summary>
        /// Fails the test at once if the COM add-in object is not the automation class, and
        /// otherwise returns it typed.
        /// </summary>
        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        /// <summary>
        /// The workbook is added before connecting, so ActiveWorkbook in Compute is this new book;
        /// the finally block closes the connection and discards the book without saving, even when
        /// the test fails.
        /// </summary>
        private void Connected(System.Action test)
        {
            var api = Api;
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
                // The model comes before the member; an unknown member gives the resource text for
                // no data, not an error value.
                Assert.Equal("Net income", Compute("=EVDES(\"Finance\",\"NETINCOME\")"));
                Assert.Equal(FPMXLClient.Common.Properties.Resources.EVFunction_NoData, Compute("=EVDES(\"Finance\",\"NOSUCH\")"));
            });
        }

        [Fact]
        public void EvgetReadsTheServersValueOfTheMembersAndTheContextAndNamesAnUnknownMember()
        {
            Connected(() =>
            {
                // Excel hands numbers back as double, so the value is converted before it is
                // compared with 800, the sample value of REVENUE for FR, 2024.Q1 and ACTUAL.
                Assert.Equal(800m, System.Convert.ToDecimal(Compute("=EVGET(\"Finance\",\"REVENUE\",\"FR\",\"2024.Q1\",\"ACTUAL\")")));
                // An unknown member gives a text naming it, not an error value.
                Assert.Equal("Invalid member name NOSUCH", Compute("=EVGET(\"Finance\",\"REVENUE\",\"NOSUCH\")"));
            });
        }

        [Fact]
        public void TheEnvironmentFunctionsAnswerTheServerTheModelAndTheEnvironmentDescriptions()
        {
            Connected(() =>
            {
                // With an empty first argument these functions answer for the active connection:
                // its server, the Finance model's description and the environment's description.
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
                // Type "E" maps to the Entity dimension; both context functions then return WORLD,
                // the connection's Entity context member.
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
                // An offset of 1 from 2024.Q1 stays on the quarter level and gives 2024.Q2; EVPRO
                // reads the PARENTH1 property of RENT, which is EXPENSES.
                Assert.Equal("2024.Q2", Compute("=EVTIM(\"Finance\",\"2024.Q1\",1)"));
                Assert.Equal("EXPENSES", Compute("=EVPRO(\"Finance\",\"RENT\",\"PARENTH1\")"));
            });
        }

        [Fact]
        public void EpmMemberIdAndEpmReportIdReadAReportsMemberCellGivenAsTheHubsCellReference()
        {
            Connected(() =>
            {
                var sheet = (Excel.Worksheet)_addIn.App.ActiveWorkbook.ActiveSheet;
                // "000" is the id of the sheet's first report; without an anchor the report starts
                // at A1, and A2 holds its NETINCOME row member.
                Assert.Equal("000", Api.CreateReport(sheet, Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null));
                // The member id comes back as dimension, hierarchy and member in brackets.
                Assert.Equal("[Account].[PARENTH1].[NETINCOME]", Compute("=EPMMemberID(A2)"));
                Assert.Equal("000", Compute("=EPMReportID(A2)"));
            });
        }
    
        [Fact]
        public void EpmLinkIsComputedAndItsDoubleClickOpensTheLinkedWorkbookWithTheLinksContext()
        {
            var linked = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "i25-linked.xlsx");
            var target = _addIn.App.Workbooks.Add();
            ((Excel.Worksheet)target.ActiveSheet).get_Range("A1").Value = "Linked";
            target.SaveAs(linked);
            target.Close(false);
            // The old option values are read before the test and set back only after Connected
            // returns, not in a finally block.
            var doubleClick = Api.GetUserOption("DoubleClick");
            var linkIsLocal = Api.GetUserOption("LinkIsLocal");
            Connected(() =>
            {
                // Both options are switched on for this test, so a double-click on the EPMLink
                // cell opens the file path given to it.
                Api.SetUserOption("DoubleClick", true);
                Api.SetUserOption("LinkIsLocal", true);
                var link = ((Excel.Worksheet)_addIn.App.ActiveWorkbook.ActiveSheet).get_Range("A1");
                // Model, target workbook, caption and entity member; the cell shows the caption,
                // as the next line checks.
                link.Formula = "=EPMLink(\"Finance\",\"" + linked + "\",\"Go there\",\"FR\")";
                Assert.Equal("Go there", link.Value);
                // The timer fires every 200 ms while the double-click runs and closes any modal
                // form, so a dialog raised on the way cannot block the test; disposing the timer
                // stops it.
                using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
                {
                    // The link's context goes on to the current view pane, which is WPF (the platform's stop): its message is closed.
                    timer.Tick += (sender, e) => System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.Modal).ToList().ForEach(f => f.Close());
                    timer.Start();
                    _addIn.App.DoubleClick();
                }
                // After the double-click the linked book is the active one, and EVCVW then gives
                // FR, the entity the link passed on as context.
                var opened = _addIn.App.ActiveWorkbook;
                Assert.Equal("Linked", ((Excel.Worksheet)opened.ActiveSheet).get_Range("A1").Value);
                Assert.Equal("FR", Compute("=EVCVW(\"\",\"Entity\")"));
                opened.Close(false);
            });
            Api.SetUserOption("DoubleClick", doubleClick);
            Api.SetUserOption("LinkIsLocal", linkIsLocal);
        }
    
        [Fact]
        public void EpmDocumentTakesTheDocumentAndTheDisplayNameOfItsOwnSignature()
        {
            Connected(() =>
            {
                // The function returns its last argument, the display name; called with the model
                // alone, it returns the resource text saying a document name is required.
                Assert.Equal("Open it", Compute("=EPMDocument(\"Finance\",\"Blank report.xlsx\",\"COMPANY\",\"\",\"0\",\"Open it\")"));
                Assert.Equal(FPMXLClient.Common.Properties.Resources.EVFUNCTION_DOCUMENT_NAME_REQUIRED, Compute("=EPMDocument(\"Finance\")"));
            });
        }
    
        [Fact]
        public void EvsndSendsItsCellsValueWhenItsSheetIsActivatedDuringASubmitAndEvgetReadsItBack()
        {
            Connected(() =>
            {
                var book = _addIn.App.ActiveWorkbook;
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                sheet.get_Range("B5").Value = 1500d;
                // C5 sends the value of B5 to RENT, FR, 2024.Q2 and BUDGET.
                sheet.get_Range("C5").Formula = "=EVSND(B5,\"Finance\",\"RENT\",\"FR\",\"2024.Q2\",\"BUDGET\")";
                Api.SetActiveConnection(sheet, Finance);
                try
                {
                    // Adding a sheet makes it the active one, so activating the first sheet later
                    // is a real change of sheet; the sheet already exists by the time the caught
                    // exception is thrown.
                    Api.SetActiveConnection(book.Worksheets.Add(), Finance);
                }
                catch (FPMXLClient.Common.FPMXLClientException)
                {
                    // Under Mono the current view's WPF pane stops the change event after the sheet took its connection.
                }
                // The submit flag is global, so it is set only around the activation and cleared
                // in finally, and later tests never run in submit mode.
                FPMXLClient.Common.FPMXlGlobals.IsOnSubmit = true;
                try
                {
                    // A submit of the workbook goes through its sheets: the activated sheet computes its send functions.
                    sheet.Activate();
                }
                finally
                {
                    FPMXLClient.Common.FPMXlGlobals.IsOnSubmit = false;
                }
                // Reading the same intersection back shows that 1500 reached the server.
                Assert.Equal(1500m, System.Convert.ToDecimal(Compute("=EVGET(\"Finance\",\"RENT\",\"FR\",\"2024.Q2\",\"BUDGET\")")));
            });
        }
    
        [Fact]
        public void TheCommentFunctionsReadTheCommentKeptOnTheirMembers()
        {
            Connected(() =>
            {
                // EVCGP reads the comment kept on REVENUE for US; EVCGT on an intersection with no
                // comment leaves the cell empty, which reads back as null.
                Assert.Equal("Revenue above plan after the spring campaign.", Compute("=EVCGP(\"Finance\",\"REVENUE\",\"US\")"));
                Assert.Null(Compute("=EVCGT(\"Finance\",\"RENT\",\"FR\",\"2024.Q1\",\"ACTUAL\")"));
            });
        }
    
        [Fact]
        public void EvbetReadsItsCellsByValue()
        {
            Connected(() =>
            {
                var sheet = (Excel.Worksheet)_addIn.App.ActiveWorkbook.ActiveSheet;
                sheet.get_Range("B2").Value = 1500d;
                sheet.get_Range("B3").Value = 1200d;
                // With 1500 in B2 and 1200 in B3, the expected 300 equals B2 minus B3.
                Assert.Equal(300d, System.Convert.ToDouble(Compute("=EVBET(\"Finance\",\"REVENUE\",B2,B3)")));
            });
        }

        [Fact]
        public void EpmFullContextListsTheContextMemberOfEachDimensionByItsDisplayProperty()
        {
            Connected(() =>
            {
                // The context members are joined with the separator passed as the second argument,
                // one for each dimension.
                Assert.Equal("NETINCOME;WORLD;2024.TOTAL;ACTUAL", Compute("=EPMFullContext(\"\",\";\",\"\")"));
            });
        }
    
        [Fact]
        public void TheVariableFunctionsReadTheVariablesOfTheOpenedQuery()
        {
            var book = _addIn.App.Workbooks.Add();
            // A different connection class and model, so the connection is made as the default one
            // through ConnectionManager, and the finally block disconnects it.
            var descriptor = EPMAddInAutomation.GetConnectionDescriptor("Class=Firefly;ServerUrl=local;AppSetName=SAMPLE;Application=ZFIN_Q01");
            FPMXLClient.Connection.ConnectionManager.CreateDefaultConnection(descriptor, new FPMXLClient.Common.Credentials("admin", "sample-admin", null), true, null);
            try
            {
                string[] names = null, values = null;
                // The names and values arrays start as null and are passed by reference; the check
                // then reads ZVAR_ENTITY of the opened query.
                Api.OpenQuery(string.Empty, "ZFIN_Q01", null, ref names, ref values);
                Assert.Equal("US", Compute("=EPMVariableValue(\"\",\"ZVAR_ENTITY\")"));
            }
            finally
            {
                FPMXLClient.Connection.ConnectionManager.Disconnect(descriptor);
                book.Close(false);
            }
        }
    }
}
