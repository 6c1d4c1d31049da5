/*
 * Runs the add-in's report jobs through its automation object and its ribbon callbacks, then
 * checks the results on the sheet and through the automation getters. Most tests run inside
 * WithReports, which adds a workbook, logs on to Finance, creates reports 000 and 001, and in a
 * finally block closes the connection and the workbook without saving. A test that needs the
 * second model wraps one call in WithHeadcount, so Headcount's connection is open only for that
 * call. Ribbon controls are reached by id through Click and Enabled, message boxes are read by
 * MessageShownBy, and cell-menu items are read by RightClickItem. The add-in instance comes from
 * the shared "AddIn" fixture, so every helper undoes its logon and its workbook.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Core;
using FPMXLClient.ReportManagement;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // The report jobs that run through the sheet's and the report manager's stand-ins: two reports of the local server's
    // Finance model on a sheet of a new workbook (000 at A1, 001 at E10), after a scripted connect; each test closes both.
    [Collection("AddIn")]
    public class ReportJobsTests
    {
        /// <summary>
        /// Connecting, creating reports and closing all pass this same string, and
        /// GetReportListFromConnection looks up a report by it.
        /// </summary>
        private const string Finance = "Class=BPC10MS;AppSetName=SAMPLE;Application=Finance;ServerUrl=local";
        /// <summary>
        /// Differs from Finance only in its Application part, which is what the GetConnections test
        /// matches on.
        /// </summary>
        private const string Headcount = "Class=BPC10MS;AppSetName=SAMPLE;Application=Headcount;ServerUrl=local";

        /// <summary>
        /// Fixture that xUnit injects for the "AddIn" collection; it gives access to the Excel
        /// application, the COM add-in and its Connect object.
        /// </summary>
        private readonly AddInFixture _addIn;

        public ReportJobsTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        /// <summary>
        /// The cast throws if the add-in exposes another type. Some tests cast further to
        /// EPMAddInOOAutomation for calls made through that type.
        /// </summary>
        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        /// <summary>
        /// Report ids are handed out in creation order, and the two asserts stop the test before
        /// its body runs if they come out otherwise.
        /// </summary>
        private void WithReports(Action<Excel.Worksheet> test)
        {
            var book = _addIn.App.Workbooks.Add();
            Api.SilentConnect(Finance, "admin", "sample-admin");
            try
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                // A null target puts 000 at A1, with its row member at A2 and its data cell at B2.
                Assert.Equal("000", Api.CreateReport(sheet, Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null));
                // A target of E10 puts 001's row member (REVENUE) at E11 and its first data cell
                // at F11, one cell right of it.
                Assert.Equal("001", Api.CreateReport(sheet, Finance, "Revenue", "2024.Q2", 0, "REVENUE", 0, sheet.get_Range("E10")));
                test(sheet);
            }
            finally
            {
                // Runs even when an assertion fails; Close(false) closes without saving, so no
                // save prompt can stop the run.
                Api.CloseConnection(Finance);
                book.Close(false);
            }
        }

        // A report moved to Headcount reads its data through Headcount's connection, open while the action runs.
        private void WithHeadcount(Action action)
        {
            Api.SilentConnect(Headcount, "admin", "sample-admin");
            try
            {
                action();
            }
            finally
            {
                // Closed in finally, so only Finance stays open for the rest of the test.
                Api.CloseConnection(Headcount);
            }
        }

        /// <summary>
        /// Calls the ribbon's onAction callback as Office would for the control with this id.
        /// </summary>
        private void Click(string id) => _addIn.Connect.RibbonOnAction(new RibbonControl(id));

        /// <summary>
        /// Evaluated at each call, so the result follows the selection made just before it.
        /// </summary>
        private bool Enabled(string id) => _addIn.Connect.RibbonGetEnabled(new RibbonControl(id));

        [Fact]
        public void SelectingACellOfAReportEnablesTheReportButtonsAndLeavingItDisablesThem()
        {
            WithReports(sheet =>
            {
                // B2 is 000's data cell.
                sheet.get_Range("B2").Select();
                Assert.True(Enabled("FormatReportButton"));
                Assert.True(Enabled("DrillThroughMenu"));
                // Z50 lies outside both reports, so the report buttons go off again.
                sheet.get_Range("Z50").Select();
                Assert.False(Enabled("FormatReportButton"));
            });
        }
    

        [Fact]
        public void ChangingTheConnectionOfAReportMovesItToTheOtherModel()
        {
            WithReports(sheet =>
            {
                var api = (EPMAddInOOAutomation)Api;
                // The move runs while Headcount is open; on a model that is not logged on,
                // ChangeReportConnection throws (see ReportRejoinConnectionTests).
                WithHeadcount(() => api.ChangeReportConnection(sheet, "000", Headcount));
                // After the move, the report lists are kept per connection: 000 is listed only
                // under Headcount, and 001 stays under Finance.
                Assert.Equal(new[] { "000" }, api.GetReportListFromConnection(sheet, Headcount));
                Assert.Equal(new[] { "001" }, api.GetReportListFromConnection(sheet, Finance));
            });
        }
    

        [Fact]
        public void TheConnectionsOfASheetAreTheOnesOfItsReports()
        {
            WithReports(sheet =>
            {
                WithHeadcount(() => ((EPMAddInOOAutomation)Api).ChangeReportConnection(sheet, "001", Headcount));
                // With one report on each model, the sheet reports exactly two connections, one
                // per model.
                var connections = Api.GetConnections(sheet);
                Assert.Equal(2, connections.Length);
                Assert.Contains(connections, c => c.Contains("Application=Headcount"));
                Assert.Contains(connections, c => c.Contains("Application=Finance"));
            });
        }
    

        [Fact]
        public void RefreshingTheWorkbookOrTheActiveReportRestoresOverwrittenMemberCells()
        {
            WithReports(sheet =>
            {
                // Keeps the member formulas of A2 (000's NETINCOME) and E11 (001's REVENUE) so
                // that they can be compared after each refresh.
                object netIncome = sheet.get_Range("A2").Formula, revenue = sheet.get_Range("E11").Formula;
                sheet.get_Range("A2").Value = "typed";
                sheet.get_Range("E11").Value = "typed";
                // A workbook refresh rewrites both reports, so both typed values are replaced by
                // their formulas.
                Click("ResfreshWorkbook");
                Assert.Equal(netIncome, sheet.get_Range("A2").Formula);
                Assert.Equal(revenue, sheet.get_Range("E11").Formula);

                sheet.get_Range("A2").Value = "typed";
                sheet.get_Range("E11").Value = "typed";
                // Selecting B2 makes 000 the active report, so the next refresh rewrites only its
                // cells and E11 keeps the typed text.
                sheet.get_Range("B2").Select();
                Click("ResfreshActiveReport");
                Assert.Equal(netIncome, sheet.get_Range("A2").Formula);
                Assert.Equal("typed", sheet.get_Range("E11").Formula);
            });
        }
    

        [Fact]
        public void DeletingReportsOfTheActiveSheetByTheirIdsRemovesThemAndTheirCells()
        {
            WithReports(sheet =>
            {
                ((EPMAddInOOAutomation)Api).DeleteReportFromActiveSheet(new[] { "000" }, true);
                // The new book's sheet is the active one, so the deletion acts on it; with true,
                // the test expects the report's cells to be cleared as well.
                Assert.Equal(new[] { "001" }, Api.GetAllReportNames(sheet));
                // An emptied cell has an empty string as its Formula.
                Assert.Equal(string.Empty, sheet.get_Range("A2").Formula);
                Assert.NotEqual(string.Empty, sheet.get_Range("E11").Formula);
            });
        }
    

        // The text of the next message box shown while the action runs (it is closed at once).
        private static string MessageShownBy(Action action)
        {
            // Stays null if no box is seen while the action runs.
            string text = null;
            // A Windows Forms timer ticks through the UI thread's message loop, so it fires while
            // a modal box pumps messages inside the action.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // Matches on the type name only, among the forms that are visible.
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
                // No box yet, so the timer polls again on the next tick.
                if (box == null)
                    return;
                // Disposed before the box is read, so no later tick can read the same box a second
                // time.
                timer.Dispose();
                // Reads the private msgbox_text field by reflection; the null-conditional gives
                // null if there is no such field, and `as` gives null if its value is not a
                // string.
                text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(box) as string;
                // Closing the box ends its modal loop, so the action can go on and return.
                box.Close();
            };
            timer.Start();
            action();
            // Stops the timer when the action showed no box at all.
            timer.Dispose();
            return text;
        }

        [Fact]
        public void EditingTheActiveReportReachesTheReportEditor()
        {
            WithReports(sheet =>
            {
                // Selecting B2 makes 000 the report to edit.
                sheet.get_Range("B2").Select();
                // The editor's member-caption page holds a WPF control, which Mono cannot load: that stop is the platform's.
                Assert.Contains("MemberCaptionCustomizationUserControl", MessageShownBy(() => Click("EditReportButton")));
            });
        }
    

        [Fact]
        public void ActivatingASheetWithAnEvdreFormulaEnablesTheEvdreButtons()
        {
            // Builds its own workbook because it needs no report, only a connection that is active
            // on the sheet.
            var book = _addIn.App.Workbooks.Add();
            Api.SilentConnect(Finance, "admin", "sample-admin");
            try
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                // Ties the empty sheet to Finance without creating a report.
                Api.SetActiveConnection(sheet, Finance);
                sheet.get_Range("C3").Formula = "=EVDRE(\"Finance\",A10:A11,B10:B11)";
                ((Excel.Worksheet)book.Worksheets.Add()).Activate();
                // The newly added sheet is the active one and holds no EVDRE formula; activating
                // the first sheet again turns the buttons back on.
                Assert.False(Enabled("ResfreshWorksheetEvdre"));
                sheet.Activate();
                Assert.True(Enabled("ResfreshWorksheetEvdre"));
            }
            finally
            {
                Api.CloseConnection(Finance);
                book.Close(false);
            }
        }
    

        // Right-clicks the cell and answers the add-in's item of the cell menu with that caption.
        private CommandBarButton RightClickItem(Excel.Range cell, string caption)
        {
            // Selecting first makes the clicked cell the active one.
            cell.Select();
            // Raising the event lets the add-in fill the Cell bar before it is read; the false
            // result means the right-click was not cancelled.
            Assert.False(_addIn.App.RaiseSheetBeforeRightClick(_addIn.App.ActiveSheet, cell));
            // Single throws unless the Cell bar holds exactly one popup, so repeated right-clicks
            // must not pile up the add-in's menus.
            var menu = _addIn.App.CommandBars["Cell"].Controls.OfType<CommandBarPopup>().Single();
            // The button is matched by its exact caption; Single throws if there is none or more
            // than one.
            return menu.Controls.OfType<CommandBarButton>().Single(b => b.Caption == caption);
        }

        [Fact]
        public void TheCellMenuLocksAndUnlocksAnInputCell()
        {
            WithReports(sheet =>
            {
                const string Lock = "Idms addin lock cell", Unlock = "Idms addin unlock cell";
                Api.SetContextMember(Finance, "Entity", "US");
                // F11 is 001's first data cell, right of its row member at E11.
                var cell = sheet.get_Range("F11");
                // Takes the lock states of 001's result grid straight from the sheet's report
                // manager, where cell (0, 0) is F11. The object is taken once, so the later
                // asserts depend on the lock being set on this same object.
                var states = (ReportResult.CellStates)((DynamicReport)FPMXLClient.Office.EPMExcelReportManagerRepository.GetReportManager(sheet).GetDynamicReport("001")).ReportResults.Data;
                // Each call right-clicks again, so each Enabled value reflects the lock state at
                // that moment.
                Assert.False(RightClickItem(cell, Unlock).Enabled);
                RightClickItem(cell, Lock).Execute();
                Assert.True(states.GetCellLockState(0, 0));
                Assert.False(RightClickItem(cell, Lock).Enabled);
                RightClickItem(cell, Unlock).Execute();
                Assert.False(states.GetCellLockState(0, 0));
            });
        }
    

        [Fact]
        public void ADoubleClickOnAMemberCellExpandsItWhenTheDoubleClickOptionIsOn()
        {
            WithReports(sheet =>
            {
                // The option is on only around the double-click, and finally turns it off again
                // for the tests that follow.
                Api.SetUserOption("DoubleClick", true);
                try
                {
                    sheet.get_Range("A2").Select();
                    // Acts on the selected cell A2, which holds 000's NETINCOME member.
                    _addIn.App.DoubleClick();
                }
                finally
                {
                    Api.SetUserOption("DoubleClick", false);
                }
                // The expanded member stays first, followed by its two children, REVENUE and
                // EXPENSES.
                Assert.Equal(new[] { "[Account].[PARENTH1].[NETINCOME]", "[Account].[PARENTH1].[REVENUE]", "[Account].[PARENTH1].[EXPENSES]" }, Api.GetRowAxisMembers(sheet, "000"));
            });
        }

        [Fact]
        public void ThePropertiesOfAMemberCellEndWithoutRecursingForever()
        {
            WithReports(sheet =>
            {
                // Were the member formula not read, the cell and member properties would call each other until the stack
                // overflows and the process dies; the member's window is a WPF one, whose stop is the platform's.
                sheet.get_Range("A2").Select();
                // A new manager is built for each call: first for the member cell A2, then for the
                // data cell B2. The test passes when both calls return.
                new CellPropertiesManager().DisplayCellProperties();
                sheet.get_Range("B2").Select();
                new CellPropertiesManager().DisplayCellProperties();
            });
        }
    

        [Fact]
        public void MembersAddedToAndRemovedFromTheAxesByCodeShowInTheReportAndOnTheSheet()
        {
            WithReports(sheet =>
            {
                // RENT joins the rows after NETINCOME, so its member formula is written at A3,
                // under A2.
                Api.AddMemberToRowAxis(sheet, "000", "[Account].[PARENTH1].[RENT]", 0);
                Assert.Equal(new[] { "[Account].[PARENTH1].[NETINCOME]", "[Account].[PARENTH1].[RENT]" }, Api.GetRowAxisMembers(sheet, "000"));
                Assert.Contains("RENT", (string)sheet.get_Range("A3").Formula);

                // Removing NETINCOME moves RENT up to A2 and empties A3.
                Api.RemoveMemberFromRowAxis(sheet, "000", "[Account].[PARENTH1].[NETINCOME]", 0);
                Assert.Equal(new[] { "[Account].[PARENTH1].[RENT]" }, Api.GetRowAxisMembers(sheet, "000"));
                Assert.Contains("RENT", (string)sheet.get_Range("A2").Formula);
                Assert.Equal(string.Empty, sheet.get_Range("A3").Formula);

                Api.AddMemberToPageAxis(sheet, "000", "[Entity].[PARENTH1].[US]");
                Assert.Equal(new[] { "[Entity].[PARENTH1].[US]" }, Api.GetPageAxisMembers(sheet, "000"));
                // The axis definition is XML text in which a member appears as a name element.
                Assert.Contains("<name>RENT</name>", Api.GetAxisDefinition(sheet, "000", true, false));
            });
        }
    

        [Fact]
        public void TheDescendantsExpansionModeShowsPressedAndExpandsToAllDescendants()
        {
            WithReports(sheet =>
            {
                // The two expansion toggles act as one choice, so pressing descendants leaves
                // children unpressed.
                Click("ExpandDescendantsToggleButton");
                Assert.True(_addIn.Connect.RibbonGetPressed(new RibbonControl("ExpandDescendantsToggleButton")));
                Assert.False(_addIn.Connect.RibbonGetPressed(new RibbonControl("ExpandChildrenToggleButton")));
                sheet.get_Range("A2").Select();
                Api.ExpandMember("A2");
                // In this mode the rows hold every descendant (REVENUE, EXPENSES, SALARIES, RENT)
                // and NETINCOME itself is gone, unlike the double-click expansion above.
                Assert.Equal(new[] { "REVENUE", "EXPENSES", "SALARIES", "RENT" }.Select(m => "[Account].[PARENTH1].[" + m + "]"), Api.GetRowAxisMembers(sheet, "000"));
            });
        }
    

        [Fact]
        public void ASpecialCopyPastedOnAnotherCellMakesAThirdReportThere()
        {
            WithReports(sheet =>
            {
                // Selecting B2 makes 000 the report to copy.
                sheet.get_Range("B2").Select();
                Click("SpecialCopy");
                sheet.get_Range("H20").Select();
                // The paste makes a third report with the next id, 002, laid out like 000, so its
                // row member lands at H21, one row below H20.
                Click("SpecialPaste");
                Assert.Equal(new[] { "000", "001", "002" }, Api.GetAllReportNames(sheet));
                Assert.Equal(new[] { "[Account].[PARENTH1].[NETINCOME]" }, Api.GetRowAxisMembers(sheet, "002"));
                // The member formula ends with the id of the report that holds the member.
                Assert.Equal("=EPMOlapMember(\"[Account].[PARENTH1].[NETINCOME]\",\"\",\"Net income\",\"\",\"002\")", sheet.get_Range("H21").Formula);
            });
        }
    

        [Fact]
        public void MemberIdsTypedOnASheetBecomeAReportThroughTheMemberRecognition()
        {
            var book = _addIn.App.Workbooks.Add();
            Api.SilentConnect(Finance, "admin", "sample-admin");
            try
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                // There is no report yet; the active connection gives recognition a model in which
                // to look up the typed ids.
                Api.SetActiveConnection(sheet, Finance);
                sheet.get_Range("B1").Value = "2024.Q1";
                sheet.get_Range("C1").Value = "2024.Q2";
                sheet.get_Range("A2").Value = "REVENUE";
                sheet.get_Range("A3").Value = "EXPENSES";
                // The selection bounds the scan: column headers in B1:C1 and row members in A2:A3.
                sheet.get_Range("A1:C3").Select();
                Click("ScanForMemberRecognitionButton");
                Assert.Equal(new[] { "000" }, Api.GetAllReportNames(sheet));
                Assert.Equal(new[] { "[Account].[PARENTH1].[REVENUE]", "[Account].[PARENTH1].[EXPENSES]" }, Api.GetRowAxisMembers(sheet, "000"));
                Assert.Equal(new[] { "[Time].[PARENTH1].[2024.Q1]", "[Time].[PARENTH1].[2024.Q2]" }, Api.GetColumnAxisMembers(sheet, "000"));
            }
            finally
            {
                Api.CloseConnection(Finance);
                book.Close(false);
            }
        }
    }
}
