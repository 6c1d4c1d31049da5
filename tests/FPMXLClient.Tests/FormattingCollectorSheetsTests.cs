/*
 * Drives its jobs the way a user would: through ribbon buttons, through macros run by name and
 * through shapes clicked on the formatting sheet. WithReport gives each test the workbook and the
 * report sheet. Dialogs are played through ContextLinksAndInsertTests.Playing, and Logged captures
 * trace output so that what the collector found can be checked.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // The jobs that go through the formatting sheet's actions, the report collector's local-folder and server
    // targets and the selection of sheets to expand and refresh. Each test runs connected to the local server on a new workbook.
    [Collection("AddIn")]
    public class FormattingCollectorSheetsTests
    {
        private const string Finance = "Class=BPC10MS;AppSetName=SAMPLE;Application=Finance;ServerUrl=local";

        private readonly AddInFixture _addIn;

        public FormattingCollectorSheetsTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        /// <summary>
        /// Raises the ribbon action of the control with this id, as a button press would.
        /// </summary>
        private void Click(string id) => _addIn.Connect.RibbonOnAction(new RibbonControl(id));

        // A new workbook whose sheet holds a report of net income, connected; closed at the end.
        private void WithReport(Action<Excel.Workbook, Excel.Worksheet> test)
        {
            var book = _addIn.App.Workbooks.Add();
            Api.SilentConnect(Finance, "admin", "sample-admin");
            try
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                // "000" is the sheet's first report; without an anchor its members start in column
                // A and row 1, and its data cell is B2.
                Assert.Equal("000", Api.CreateReport(sheet, Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null));
                test(book, sheet);
            }
            finally
            {
                Api.CloseConnection(Finance);
                book.Close(false);
            }
        }

        /// <summary>
        /// PerformClick raises the button's Click event as a user's click would.
        /// </summary>
        private static void Press(Form form, string name) => DialogPlay.Find<Button>(form, name).PerformClick();

        // What the add-in logs while the action runs.
        private static string Logged(Action action)
        {
            var log = new StringWriter();
            var listener = new TextWriterTraceListener(log);
            // The listener is attached only while the action runs and removed in finally, so later
            // trace output is not collected here; the text is read after it is removed.
            Trace.Listeners.Add(listener);
            try
            {
                action();
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
            return log.ToString();
        }

        // The report collector run on a location, with a local folder or a server folder; answers the title of the box that ends it.
        private string Collect(string location, string localFolder, string serverFolder)
        {
            string ending = null;
            // Playing is given the action that opens the collector, what to do in it, and what to
            // do with the box that closes the run, whose title is returned.
            ContextLinksAndInsertTests.Playing(() => Click("ReportCollector"), collector =>
            {
                // The location string is parsed into a MigrationCollectorType value, so
                // "LocalFolder" and "BPC" have to be names of that enum.
                DialogPlay.Find<ComboBox>(collector, "Location").SelectedItem = Enum.Parse(typeof(Migration.MigrationCollectorType), location);
                DialogPlay.Find<TextBox>(collector, "LocalFolder").Text = localFolder;
                DialogPlay.Find<TextBox>(collector, "ServerFolder").Text = serverFolder;
                Press(collector, "OK");
            }, done =>
            {
                ending = done.Text;
                done.Close();
            });
            return ending;
        }

        [Fact]
        public void TheFormattingSheetsLockHideValidationOptionAndLevelRulesFormatTheRefreshedReport()
        {
            WithReport((book, sheet) =>
            {
                // The formatting sheet becomes the active sheet, and the next lines act on it.
                Click("FormatReportButton");
                // Intelligent formatting is turned on for the report sheet so its refresh applies
                // the formatting sheet's rules.
                Api.SetSheetOption(sheet, (int)AutoConnection.SheetOptionType.IntelligentFormatting, true);
                var formatting = (Excel.Worksheet)book.ActiveSheet;
                formatting.get_Range("B5").Select();
                _addIn.App.Run("UnlockSelectedCells");
                formatting.get_Range("B4").Select();
                _addIn.App.Run("SetSelectedCellsAsHidden");
                // The validation list is typed as "100, 200"; the check below expects "100,200" on
                // the report cell.
                ContextLinksAndInsertTests.Playing(() => _addIn.App.Run("EditDataValidation"), dialog =>
                {
                    DialogPlay.Find<TextBox>(dialog, "List").Text = "100, 200";
                    Press(dialog, "OK");
                });
                // These shapes add a level rule for the column members, and the cell selected next
                // is unlocked under it.
                _addIn.App.ClickShape(formatting.Shapes.Item("obMembers_Columns"));
                _addIn.App.ClickShape(formatting.Shapes.Item("AddLevelFirst"));
                formatting.get_Range("B10").Select();
                _addIn.App.Run("UnlockSelectedCells");

                // The report sheet must be active before the refresh button is pressed, so the
                // refresh applies to it.
                sheet.Activate();
                Click("RefreshDefaultButton");

                // B2, the data cell, is expected unlocked with no validation; B1, the column
                // header, hidden with the list; A2, the row member, neither hidden nor locked.
                Assert.Equal(false, sheet.get_Range("B2").Locked);
                Assert.Null(sheet.get_Range("B2").Validation.Formula1);
                Assert.Equal(true, sheet.get_Range("B1").FormulaHidden);
                Assert.Equal("100,200", sheet.get_Range("B1").Validation.Formula1);
                Assert.Equal(false, sheet.get_Range("A2").FormulaHidden);
                Assert.Equal(false, sheet.get_Range("A2").Locked);
            });
        }

        [Fact]
        public void TheFormattingSheetsDimensionListFormatsTheMemberCellsOfItsDimensions()
        {
            WithReport((book, sheet) =>
            {
                Click("FormatReportButton");
                Api.SetSheetOption(sheet, (int)AutoConnection.SheetOptionType.IntelligentFormatting, true);
                var formatting = (Excel.Worksheet)book.ActiveSheet;
                // Account and Time are added one after the other through the AddDimension shape,
                // each picked in its own dialog.
                foreach (var dimension in new[] { "Account", "Time" })
                    ContextLinksAndInsertTests.Playing(() => _addIn.App.ClickShape(formatting.Shapes.Item("AddDimension")), dialog =>
                    {
                        DialogPlay.Find<ListBox>(dialog, "Dimensions").SelectedItem = dimension;
                        Press(dialog, "OK");
                    });
                formatting.get_Range("H11").Select();
                _addIn.App.Run("UnlockSelectedCells");
                // After H11 is unlocked, this shape applies the rule to the Account entry.
                _addIn.App.ClickShape(formatting.Shapes.Item("AddedDimension_Account"));

                sheet.Activate();
                Click("RefreshDefaultButton");

                // Time is expected in G10 once both dimensions are added; after the refresh B1 is
                // unlocked and A2 is still locked.
                Assert.Equal("Time", formatting.get_Range("G10").Value2);
                Assert.Equal(false, sheet.get_Range("B1").Locked);
                Assert.Equal(true, sheet.get_Range("A2").Locked);
            });
        }

        [Fact]
        public void TheFormattingSheetsMemberListFormatsItsMembersCellsInPriorityOrder()
        {
            WithReport((book, sheet) =>
            {
                // Expanding A2 adds NETINCOME's children as row members, so REVENUE gets a row of
                // its own in the report.
                Api.ExpandMember("A2");
                Click("FormatReportButton");
                Api.SetSheetOption(sheet, (int)AutoConnection.SheetOptionType.IntelligentFormatting, true);
                var formatting = (Excel.Worksheet)book.ActiveSheet;
                string told = null;
                Action<Form> Pick(string member) => dialog =>
                {
                    DialogPlay.Find<ListBox>(dialog, "Dimensions").SelectedItem = "Account";
                    DialogPlay.Find<ListBox>(dialog, "Members").SelectedItem = member;
                    Press(dialog, "OK");
                };
                Action add = () => _addIn.App.ClickShape(formatting.Shapes.Item("AddMemberFirst"));
                ContextLinksAndInsertTests.Playing(add, Pick("NETINCOME"));
                ContextLinksAndInsertTests.Playing(add, Pick("REVENUE"));
                // A second add of REVENUE is refused with a message box; its text is kept in told
                // and the box closed.
                ContextLinksAndInsertTests.Playing(add, Pick("REVENUE"), box => { told = DialogPlay.MessageText(box); box.Close(); });
                // Moves REVENUE's rule up; J10 is then expected to hold REVENUE.
                _addIn.App.ClickShape(formatting.Shapes.Item("UpMemberFirst_REVENUE"));
                formatting.get_Range("K10").Select();
                _addIn.App.Run("UnlockSelectedCells");
                _addIn.App.ClickShape(formatting.Shapes.Item("AddedMember1_NETINCOME"));

                sheet.Activate();
                Click("RefreshDefaultButton");

                Assert.Equal("The member REVENUE has its format already.", told);
                Assert.Equal("REVENUE", formatting.get_Range("J10").Value2);
                Assert.Null(formatting.get_Range("J11").Value2);
                Assert.Equal(false, sheet.get_Range("A3").Locked);
                // The unlocked rule reaches A3, while A2 stays locked.
                Assert.Equal(true, sheet.get_Range("A2").Locked);
            });
        }

        [Fact]
        public void TheReportCollectorCollectsEachWorkbookOfALocalFolderAndRefusesAMissingOne()
        {
            // A folder name with a new Guid keeps the runs of this test apart.
            string folder = Path.Combine(Path.GetTempPath(), "h8-collector-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Two workbooks, each holding an EVDRE formula at D4 or at B2, saved as "Old D4.xlsx"
            // and "Old B2.xlsx" for the collector to find.
            foreach (var cell in new[] { "D4", "B2" })
            {
                var old = _addIn.App.Workbooks.Add();
                ((Excel.Worksheet)old.ActiveSheet).get_Range(cell).Formula = "=EVDRE(\"Finance\")";
                old.SaveAs(Path.Combine(folder, "Old " + cell + ".xlsx"));
                old.Close(false);
            }
            WithReport((book, sheet) =>
            {
                // A run that succeeds ends in a box titled "Information"; each log line names the
                // file, the sheet and cell, and the formula.
                string log = Logged(() => Assert.Equal("Information", Collect("LocalFolder", folder, "")));

                Assert.Contains("Old D4.xlsx Sheet1!D4 =EVDRE(\"Finance\")", log);
                Assert.Contains("Old B2.xlsx Sheet1!B2 =EVDRE(\"Finance\")", log);
                // A folder that does not exist ends in a box titled "Report <folder> failed".
                Assert.Equal("Report " + folder + "-missing failed", Collect("LocalFolder", folder + "-missing", ""));
            });
        }

        [Fact]
        public void TheReportCollectorCollectsEachWorkbookOfTheServersReportFolder()
        {
            WithReport((book, sheet) =>
            {
                // With the server location and the Legacy folder, the collector reads the
                // workbooks stored on the local server.
                string log = Logged(() => Assert.Equal("Information", Collect("BPC", "", "Legacy")));

                Assert.Contains("Sales EVDRE.xlsx Sales!B2 =EVDRE(\"Finance\",\"Sales\")", log);
                Assert.Contains("Costs EVDRE.xlsx Costs!C3 =EVDRE(\"Finance\",\"Costs\")", log);
            });
        }

        [Fact]
        public void TheSheetSelectionRefreshesTheCheckedSheetsOnly()
        {
            WithReport((book, first) =>
            {
                // A second sheet with a revenue report; both data cells are set to 0 so that a
                // refresh shows in B2.
                var second = (Excel.Worksheet)book.Worksheets.Add(After: first);
                Api.CreateReport(second, Finance, "Revenue", "2024.Q1", 0, "REVENUE", 0, null);
                first.get_Range("B2").Value2 = 0d;
                second.get_Range("B2").Value2 = 0d;
                string[] listed = null;
                ContextLinksAndInsertTests.Playing(() => _addIn.App.Run("EvdreExpandRefreshActiveSelectedSheet"), selection =>
                {
                    var sheets = DialogPlay.Find<CheckedListBox>(selection, "Sheets");
                    listed = sheets.Items.Cast<string>().ToArray();
                    // Only the first sheet is checked, so only it is refreshed.
                    sheets.SetItemChecked(0, true);
                    sheets.SetItemChecked(1, false);
                    Press(selection, "OK");
                });

                Assert.Equal(new[] { "Sheet1", "Sheet2" }, listed);
                // The refreshed first report gets 2600 back in B2, while the unchecked second
                // keeps the 0 written above.
                Assert.Equal(2600d, first.get_Range("B2").Value2);
                Assert.Equal(0d, second.get_Range("B2").Value2);
            });
        }
    }
}
