/*
 * Tests of the automation API on a report at A1 of a new workbook. WithReport opens the book, logs
 * on with the Finance connection string and creates report "000". It then runs the test and
 * finally closes the connection and the unsaved book. Ribbon buttons are pressed through Click,
 * which calls the add-in's ribbon action handler with a control id. The context and favorite tests
 * log on without a workbook and close the connection in finally.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.DataManager.Base;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // Reports made through the automation API on a sheet of a new workbook, after a scripted connect to the local server;
    // each test closes both.
    [Collection("AddIn")]
    public class ReportTests
    {
        /// <summary>
        /// Connection string used by every logon in this class, pointing at the Finance application
        /// of the SAMPLE set on the local server.
        /// </summary>
        private const string Finance = "Class=BPC10MS;AppSetName=SAMPLE;Application=Finance;ServerUrl=local";

        private readonly AddInFixture _addIn;

        public ReportTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        // A report of 2024.Q1 across and NETINCOME down at A1 of a new sheet: the test runs with its sheet.
        private void WithReport(Action<Excel.Worksheet> test)
        {
            var book = _addIn.App.Workbooks.Add();
            Api.SilentConnect(Finance, "admin", "sample-admin");
            try
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                // The first report on a sheet is expected to get the id "000"; later tests that
                // add a report expect "001".
                Assert.Equal("000", Api.CreateReport(sheet, Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null));
                test(sheet);
            }
            finally
            {
                Api.CloseConnection(Finance);
                book.Close(false);
            }
        }

        private void Click(string id) => _addIn.Connect.RibbonOnAction(new RibbonControl(id));

        [Fact]
        public void ReportsMadeOnASheetAreFoundByIdWithTheirMembersAndTheActiveOneIsAtTheSelection()
        {
            WithReport(sheet =>
            {
                // A second report placed at E10 gets the next id, "001".
                Assert.Equal("001", Api.CreateReport(sheet, Finance, "Revenue", "2024.Q2", 0, "REVENUE", 0, sheet.get_Range("E10")));

                Assert.Equal(new[] { "000", "001" }, Api.GetAllReportNames(sheet));
                Assert.Equal(new[] { "[Account].[PARENTH1].[REVENUE]" }, Api.GetRowAxisMembers(sheet, "001"));
                // A member cell holds an EPMOlapMember formula with the member's unique name, its
                // caption and the report id.
                Assert.Equal("=EPMOlapMember(\"[Account].[PARENTH1].[NETINCOME]\",\"\",\"Net income\",\"\",\"000\")", sheet.get_Range("A2").Formula);
                Assert.Equal("Net income", sheet.get_Range("A2").Value2); // the member cell shows the caption that EPMOlapMember answers
                // F11 lies in the report that starts at E10, so that report is the active one.
                sheet.get_Range("F11").Select();
                Assert.Equal("001", Api.GetActiveReportName(sheet));
            });
        }

        [Fact]
        public void AReportMadeFromADefinitionIsLaidOutByTheRefreshOfItsSheet()
        {
            // Axis ordinal 0 holds the rows (REVENUE, RENT) and ordinal 1 holds the columns
            // (2024.Q1). The new report gets "001" because "000" already exists.
            const string definition = "<ReportDefinition><reportName>Def</reportName><reportAxes>"
                + "<ReportAxis><axisOrdinal>0</axisOrdinal><dimensions><Dimension><name>Account</name><hierarchyName>PARENTH1</hierarchyName>"
                + "<members><Member><name>REVENUE</name></Member><Member><name>RENT</name></Member></members></Dimension></dimensions></ReportAxis>"
                + "<ReportAxis><axisOrdinal>1</axisOrdinal><dimensions><Dimension><name>Time</name><hierarchyName>PARENTH1</hierarchyName>"
                + "<members><Member><name>2024.Q1</name></Member></members></Dimension></dimensions></ReportAxis></reportAxes></ReportDefinition>";
            WithReport(sheet =>
            {
                Assert.True(Api.CreateReportFromDefinition(sheet, Finance, definition, sheet.get_Range("A20")));
                // The report is created at A20 but gets its members only after the sheet is
                // refreshed.
                Api.RefreshActiveSheet();
                Assert.Equal(new[] { "[Account].[PARENTH1].[REVENUE]", "[Account].[PARENTH1].[RENT]" }, Api.GetRowAxisMembers(sheet, "001"));
            });
        }

        [Fact]
        public void ExpandingAMemberCellAddsItsChildrenAndCollapsingTakesThemAway()
        {
            WithReport(sheet =>
            {
                // Expanding NETINCOME at A2 puts its children REVENUE and EXPENSES after it on the
                // row axis.
                Api.ExpandMember("A2");
                Assert.Equal(new[] { "[Account].[PARENTH1].[NETINCOME]", "[Account].[PARENTH1].[REVENUE]", "[Account].[PARENTH1].[EXPENSES]" }, Api.GetRowAxisMembers(sheet, "000"));

                Api.CollapseMember("A2");
                Assert.Equal(new[] { "[Account].[PARENTH1].[NETINCOME]" }, Api.GetRowAxisMembers(sheet, "000"));
                // The coalescing treats both null and an empty string as the cleared formula of
                // the removed row.
                Assert.Equal(string.Empty, sheet.get_Range("A3").Formula as string ?? string.Empty);
            });
        }

        [Fact]
        public void UndoBringsBackTheReportAsItWasBeforeTheExpand()
        {
            WithReport(sheet =>
            {
                Api.ExpandMember("A2");
                Click("UndoButton");
                Assert.Equal(new[] { "[Account].[PARENTH1].[NETINCOME]" }, Api.GetRowAxisMembers(sheet, "000"));
                Assert.Equal(string.Empty, sheet.get_Range("A3").Formula as string ?? string.Empty);
            });
        }

        [Fact]
        public void KeepAndEliminateOnTheSelectedMemberCellsReduceTheAxis()
        {
            WithReport(sheet =>
            {
                Api.ExpandMember("A2");
                // After the expansion, the rows are A2 NETINCOME, A3 REVENUE and A4 EXPENSES.
                // Eliminating A4 drops EXPENSES, and keeping A3 then leaves only REVENUE.
                sheet.get_Range("A4").Select();
                Click("EliminateMemberButton");
                Assert.Equal(new[] { "[Account].[PARENTH1].[NETINCOME]", "[Account].[PARENTH1].[REVENUE]" }, Api.GetRowAxisMembers(sheet, "000"));

                sheet.get_Range("A3").Select();
                Click("KeepMemberButton");
                Assert.Equal(new[] { "[Account].[PARENTH1].[REVENUE]" }, Api.GetRowAxisMembers(sheet, "000"));
            });
        }

        [Fact]
        public void LockingAnInputCellKeepsItsLockStateAndSpreadingSkipsIt()
        {
            WithReport(sheet =>
            {
                // Rows: NETINCOME, REVENUE, EXPENSES, SALARIES, RENT; under US the base members' cells take input.
                Api.SetContextMember(Finance, "Entity", "US");
                Api.ExpandMember("A2");
                // Expanding A4 (EXPENSES) adds SALARIES and RENT at rows 5 and 6, so B3 is
                // REVENUE.
                Api.ExpandMember("A4");
                sheet.get_Range("B3").Select();
                Click("LockCells");
                var manager = (FPMXLClient.Common.EPMExcelReportManager)FPMXLClient.Office.EPMExcelReportManagerRepository.GetReportManager(sheet);
                // The cell is resolved to its report and tuple; the tuple is cast to the
                // data-entry type for its row and column, which the report's results use to read
                // the lock state.
                manager.GetReportAndTuple(sheet.get_Range("B3"), out var report, out var tuple);
                var cell = (FPMXLClient.Common.EpmTupleForDataEntry)tuple;
                Assert.True(((FPMXLClient.ReportManagement.DynamicReport)report).ReportResults.Data.GetCellLockState(cell.Row, cell.Column));

                // The spread dialog gets the value and is confirmed as a user would; the locked cell keeps its value.
                sheet.get_Range("B2:B6").Select();
                // The spread dialog is modal, so it is answered from Application.Idle: once it is
                // visible, the handler sets the value 90 and closes the dialog with OK.
                EventHandler fill = (s, e) =>
                {
                    var form = Application.OpenForms.OfType<SpreadForm>().FirstOrDefault(f => f.Visible);
                    if (form != null)
                    {
                        form.SourceValue = 90;
                        form.DialogResult = DialogResult.OK;
                    }
                };
                Application.Idle += fill;
                try
                {
                    Click("SpreadButton");
                }
                finally
                {
                    // The handler is removed in finally so later dialogs in other tests are not
                    // answered by it.
                    Application.Idle -= fill;
                }
                Assert.Equal(1200d, sheet.get_Range("B3").Value2);
                Assert.Equal(600d, sheet.get_Range("B4").Value2);
                Assert.Equal(45d, Convert.ToDouble(sheet.get_Range("B5").Value2));
                Assert.Equal(45d, Convert.ToDouble(sheet.get_Range("B6").Value2));
            });
        }

        [Fact]
        public void TheContextMemberSetThroughTheApiIsReadBack()
        {
            Api.SilentConnect(Finance, "admin", "sample-admin");
            try
            {
                Assert.True(Api.SetContextMember(Finance, "Entity", "US"));
                // The member set by its ID is read back as its full unique name.
                Assert.Equal("[Entity].[PARENTH1].[US]", Api.GetContextMember(Finance, "Entity"));
            }
            finally
            {
                Api.CloseConnection(Finance);
            }
        }

        [Fact]
        public void AContextFavoriteIsAddedListedAndDeleted()
        {
            Api.SilentConnect(Finance, "admin", "sample-admin");
            try
            {
                var context = new[] { "Entity=US", "Account=REVENUE" };
                // The context entries are "dimension=member" strings passed by ref. The favorite
                // returns each member as its unique name.
                Assert.True(Api.AddContextFavorite(Finance, "Fav1", ref context));
                Assert.Equal(new[] { "Entity=[Entity].[PARENTH1].[US]", "Account=[Account].[PARENTH1].[REVENUE]" }, Api.GetContextFavorite(Finance, "Fav1"));

                Api.DeleteContextFavorite(Finance, "Fav1");
                Assert.Empty(Api.GetContextFavorite(Finance, "Fav1"));
            }
            finally
            {
                Api.CloseConnection(Finance);
            }
        }

        [Fact]
        public void AContextFavoriteIsThereAfterANewLogon()
        {
            Api.SilentConnect(Finance, "admin", "sample-admin");
            try
            {
                var context = new[] { "Entity=US", "Time=2024.Q1" };
                Assert.True(Api.AddContextFavorite(Finance, "North", ref context));
                // Logging off and on again checks that the favorite outlives the session. It is
                // deleted afterwards so it does not affect later runs.
                Api.Logoff();
                Api.SilentConnect(Finance, "admin", "sample-admin");

                Assert.Equal(new[] { "Entity=[Entity].[PARENTH1].[US]", "Time=[Time].[PARENTH1].[2024.Q1]" }, Api.GetContextFavorite(Finance, "North"));
                Api.DeleteContextFavorite(Finance, "North");
            }
            finally
            {
                Api.CloseConnection(Finance);
            }
        }

        [Fact]
        public void TheLegacyOptionsOfAWorkbookWithAnEvdreAreReloaded()
        {
            WithReport(sheet =>
            {
                sheet.get_Range("H1").Formula = "=EVDRE(\"Finance\",\"H5:I6\",\"H7:I8\")";
                // The test only requires ReloadEvdreOptions to return without throwing for a book
                // whose sheet holds an EVDRE formula; sheet.Parent is that book.
                Api.ReloadEvdreOptions((Excel.Workbook)sheet.Parent);
            });
        }

        [Fact]
        public void SubmittingWithoutASheetSubmitsTheActiveSheet()
        {
            // With no sheet argument, the active sheet is submitted. The new report holds no
            // changed input, so the result is expected to be empty.
            WithReport(sheet => Assert.Empty(Api.SubmitWorkSheet()));
        }
    }
}
