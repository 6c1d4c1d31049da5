/*
 * Drives ribbon commands and automation calls on a report and answers the modal dialogs they open
 * with Playing. Playing polls for a visible modal form from a Windows Forms timer while the
 * command's dialog loop runs, and hands each dialog to the next scripted step. WithReport connects
 * and builds a fixed report on a new sheet before each test. Afterwards it closes the connection
 * and, if still open, the book. ActiveReport reads whichever report is active in the active
 * container, so tests select the cell or refresh before reading it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Office;
using FPMXLClient.ReportManagement;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    // The jobs that go through the stand-in dialogs and helpers: context favourites, cell links, the report
    // collector, the member selector of EVCVW, the context options, inserted members, custom-member files, Word and
    // PowerPoint inserts and drill-through to a URL. Each test runs connected to the local server on a new workbook.
    [Collection("AddIn")]
    public class ContextLinksAndInsertTests
    {
        /// <summary>
        /// One connection string serves for connecting, creating the report and every context call,
        /// so they all address the same model.
        /// </summary>
        private const string Finance = "Class=BPC10MS;AppSetName=SAMPLE;Application=Finance;ServerUrl=local";

        private readonly AddInFixture _addIn;

        public ContextLinksAndInsertTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        /// <summary>
        /// A plain cast: an object of any other type throws InvalidCastException here.
        /// </summary>
        private EPMAddInAutomation Api => (EPMAddInAutomation)_addIn.ComAddIn.Object;

        /// <summary>
        /// Raises the ribbon action for the control id, as a user's click on that button would.
        /// </summary>
        private void Click(string id) => _addIn.Connect.RibbonOnAction(new RibbonControl(id));

        // Plays the user in each dialog of the list in turn as it shows (the add-in shows them modally, so a timer of the
        // dialog's loop acts); a dialog left open after 10 s is closed and fails the test.
        internal static void Playing(Action test, params Action<Form>[] steps)
        {
            // Index of the next step to play; each tick plays at most one step, so a step that
            // opens a further dialog has it answered on a later tick.
            int next = 0;
            bool stray = false;
            // Taken once, so the 10 s limit counts from the start of Playing, not from the last
            // dialog shown.
            var started = DateTime.Now;
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    // Takes the first form that is both visible and modal; a hidden or modeless
                    // form is never played.
                    var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal);
                    if (dialog == null)
                        return;
                    // With two steps, the first dialog seen gets steps[0] and the next gets
                    // steps[1], leaving next at 2; a dialog after that is closed only once 10 s
                    // have passed.
                    if (next < steps.Length)
                        steps[next++](dialog);
                    else if ((DateTime.Now - started).TotalSeconds > 10)
                    {
                        stray = true;
                        dialog.Close();
                    }
                };
                timer.Start();
                // The test runs on this same thread, so ticks fire only while it pumps messages,
                // which is inside a modal dialog's loop.
                test();
            }
            // Every step must have met a dialog. With no steps, any dialog that shows stays until
            // the 10 s limit and then sets stray, so the test fails.
            Assert.Equal(steps.Length, next);
            Assert.False(stray, "a dialog was left open");
        }

        /// <summary>
        /// Searches nested controls too; First throws if no control has the name.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).First();

        private static void Press(Form form, string name) => Find<Button>(form, name).PerformClick();

        // Runs the test on a report of 2024.Q1 across and NETINCOME down at A1 of a new sheet (its book closed after, unless the
        // test closed it).
        private void WithReport(Action<Excel.Worksheet> test)
        {
            var book = _addIn.App.Workbooks.Add();
            Api.SilentConnect(Finance, "admin", "sample-admin");
            try
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                // CreateReport returns the new report's id; "000" is also the id the insert test
                // passes to GetRowAxisMembers.
                Assert.Equal("000", Api.CreateReport(sheet, Finance, "Net income", "2024.Q1", 0, "NETINCOME", 0, null));
                Api.SetActiveConnection(sheet, Finance);
                test(sheet);
            }
            finally
            {
                Api.CloseConnection(Finance);
                // A test may already have closed the book (the reopen test), and closing it twice
                // would throw.
                if (_addIn.App.Workbooks.Cast<Excel.Workbook>().Contains(book))
                    book.Close(false);
            }
        }

        /// <summary>
        /// Looks the report up afresh on every read, so it follows the active sheet and its
        /// selection at that moment.
        /// </summary>
        private static IDynamicReport ActiveReport =>
            EPMExcelReportManagerRepository.GetReportManager(OfficeApplicationManager.OfficeApplication.GetActiveContainer()).GetActiveReport();

        [Fact]
        public void AnUpdatedContextFavoriteKeepsItsOtherDimensionsAndTakesTheNewMembers()
        {
            WithReport(sheet =>
            {
                var context = new[] { "Entity=US", "Time=2024.Q1" };
                Assert.True(Api.AddContextFavorite(Finance, "Quarter", ref context));
                context = new[] { "Entity=FR", "Category=ACTUAL" };
                Assert.True(Api.UpdateContextFavorite(Finance, "Quarter", ref context));

                // The update merges the new members with the old ones: Entity goes from US to FR,
                // Time keeps 2024.Q1, and Category ACTUAL is added after them. Each member comes
                // back as its full unique name.
                Assert.Equal(new[] { "Entity=[Entity].[PARENTH1].[FR]", "Time=[Time].[PARENTH1].[2024.Q1]", "Category=[Category].[PARENTH1].[ACTUAL]" },
                    Api.GetContextFavorite(Finance, "Quarter"));
                // Deleted so the favourite does not outlive this test.
                Api.DeleteContextFavorite(Finance, "Quarter");
            });
        }

        /// <summary>
        /// Picks the team, then the folder, then the file, in that order, before confirming the
        /// browser.
        /// </summary>
        private static void ChooseLinkedWorkbook(Form browser)
        {
            Find<ComboBox>(browser, "Teams").SelectedItem = "Company";
            Find<ListBox>(browser, "Folders").SelectedItem = "Links";
            Find<ListBox>(browser, "Files").SelectedItem = "Linked report.xlsx";
            Press(browser, "OK");
        }

        [Fact]
        public void ADataCellLinkToAServerWorkbookIsDeletedAndFollowedToThatWorkbook()
        {
            WithReport(sheet =>
            {
                // The method group is assigned to an Action<Form> so it can be passed as a Playing
                // step more than once.
                Action<Form> chooseLinkedWorkbook = ChooseLinkedWorkbook;
                sheet.get_Range("B2").Select();
                Playing(() => Click("AddDataCellLink"), chooseLinkedWorkbook);
                // One link was added, so the report holds exactly one hot shape, pointing at the
                // chosen file.
                Assert.Equal("Linked report.xlsx", ActiveReport.HotShapeList.Single().Bpc10FilePath.FileName);
                Click("DelDataCellLink");
                Assert.Empty(ActiveReport.HotShapeList);

                // The link opens the workbook (in this Excel, as the user prefers); the release of its COM object after that
                // is the platform's stop (no COM here), on which the user's workbooks stay open in the Excel they share.
                Playing(() => Click("AddDataCellLink"), chooseLinkedWorkbook);
                Excel.Workbook linked = null;
                // Captures the workbook the followed link opens, so its first sheet can be read
                // and closed afterwards.
                Excel.AppEvents_WorkbookOpenEventHandler onOpen = book => linked = book;
                _addIn.App.WorkbookOpen += onOpen;
                // The user preference that opens the linked book in this same Excel; it is reset
                // in finally so other tests see the default.
                Persistence.UserPreferenceHelperBase.QuickLinkInTheSameApplication = true;
                try
                {
                    Playing(() => Click("FollowLink"), error => error.Close());
                    Assert.Equal("Linked detail", ((Excel.Worksheet)linked.Worksheets[1]).get_Range("A1").Value2);
                    // The report's own workbook must still be open after the linked one was
                    // opened.
                    Assert.Contains((Excel.Workbook)sheet.Parent, _addIn.App.Workbooks.Cast<Excel.Workbook>());
                }
                finally
                {
                    Persistence.UserPreferenceHelperBase.QuickLinkInTheSameApplication = false;
                    _addIn.App.WorkbookOpen -= onOpen;
                    // Null when no WorkbookOpen event fired, such as when the follow failed before
                    // opening anything.
                    linked?.Close(false);
                }
            });
        }

        // A report's links are kept with its workbook and found again on their cells when it is opened.
        [Fact]
        public void TheLinksOfAReportAreFoundAgainInTheReopenedBook()
        {
            WithReport(sheet =>
            {
                sheet.get_Range("B2").Select();
                Playing(() => Click("AddDataCellLink"), ChooseLinkedWorkbook);
                sheet.get_Range("A2").Select();
                Playing(() => Click("AddMemberCellLink"), ChooseLinkedWorkbook);
                // Both links must survive being saved with the book and reopened. After a refresh
                // the report lists the data-cell link and the member-cell link.
                OptionsInFileTests.Reopened(_addIn.App, (Excel.Workbook)sheet.Parent, (opened, reopened) =>
                {
                    Click("RefreshDefaultButton");
                    Assert.Equal(new[] { "Linked report.xlsx", "Linked report.xlsx" }, ActiveReport.HotShapeList.Select(h => h.Bpc10FilePath.FileName));
                    reopened.get_Range("B2").Select();
                    Click("DelDataCellLink");
                    // Deleting the data-cell link at B2 leaves only the member-cell link from A2.
                    Assert.Equal(FPMXLClient.Common.HotShapeType.MemberCell, ActiveReport.HotShapeList.Single().Type);
                });
            });
        }

        [Fact]
        public void TheDrillThroughMenuListsTheModelsUrlDrillAndItRunsForTheActiveDataCell()
        {
            WithReport(sheet =>
            {
                sheet.get_Range("B2").Select();
                // The drill-through menu is dynamic ribbon XML; the drill is found by its label
                // and run through its id and tag.
                var menu = System.Xml.Linq.XElement.Parse(_addIn.Connect.RibbonGetContent(new RibbonControl("DrillThroughMenu")));
                var drill = menu.Elements().Single(e => (string)e.Attribute("label") == "Entity page");
                Assert.Equal("ENTITYPAGE", (string)drill.Attribute("tag"));

                // The data cell has its report and tuple, so no "no information" warning shows; the browser start that follows
                // finds no browser here.
                Playing(() => _addIn.Connect.ExecuteDrillThrough(new RibbonControl((string)drill.Attribute("id"), (string)drill.Attribute("tag"))));
            });
        }

        [Fact]
        public void TheReportCollectorCollectsTheEvdreReportsOfTheWorkbookChosenInItsDialog()
        {
            WithReport(sheet =>
            {
                sheet.get_Range("H1").Formula = "=EVDRE(\"Finance\")";
                // Set inside the dialog steps and asserted only after Playing returns, once the
                // dialogs are gone.
                string location = null, ending = null;
                Playing(() => Click("ReportCollector"), collector =>
                {
                    var locations = Find<ComboBox>(collector, "Location");
                    // Records the location selected by default before switching to the whole
                    // workbook, so the EVDRE formula in H1 is collected.
                    location = locations.SelectedItem.ToString();
                    locations.SelectedItem = Migration.MigrationCollectorType.ActiveWorkbook;
                    Press(collector, "OK");
                }, done =>
                {
                    // The title of the second dialog, the one that reports the end of the
                    // collection.
                    ending = done.Text;
                    done.Close();
                });
                Assert.Equal("ActiveWorksheet", location);
                Assert.Equal("Information", ending);
            });
        }

        [Fact]
        public void ADoubleClickOnAContextCellChoosesAnotherMemberOfItsDimensionAsTheContext()
        {
            WithReport(sheet =>
            {
                // Double-click handling is only active with this option on; finally turns it off
                // for the other tests.
                Api.SetUserOption("DoubleClick", true);
                try
                {
                    sheet.get_Range("F2").Formula = "=EVCVW(\"\",\"Entity\")";
                    sheet.get_Range("F2").Select();
                    string shown = null;
                    Playing(() => _addIn.App.DoubleClick(), selector =>
                    {
                        var members = Find<ListBox>(selector, "Members");
                        shown = string.Join("|", members.Items.Cast<string>());
                        members.SelectedItem = "France";
                        Press(selector, "OK");
                    });
                    // The selector lists the dimension's members in hierarchy order; choosing
                    // France makes FR the Entity context.
                    Assert.Equal("World|United States|France", shown);
                    Assert.Equal("[Entity].[PARENTH1].[FR]", Api.GetContextMember(Finance, "Entity"));
                }
                finally
                {
                    Api.SetUserOption("DoubleClick", false);
                }
            });
        }

        [Fact]
        public void InsertedMembersReplaceTheSelectedMemberOfTheAxisInTheOrderOfTheirHierarchy()
        {
            WithReport(sheet =>
            {
                sheet.get_Range("A2").Select();
                Playing(() => _addIn.App.Run("InsertMembers"), insert =>
                {
                    var members = Find<ListBox>(insert, "Members");
                    // Rent is selected before Revenue, yet the axis reads Revenue then Rent, so
                    // the order comes from the hierarchy, not from the clicks.
                    members.SetSelected(members.Items.IndexOf("Rent"), true);
                    members.SetSelected(members.Items.IndexOf("Revenue"), true);
                    Find<CheckBox>(insert, "Replace").Checked = true;
                    Press(insert, "OK");
                });
                Assert.Equal(new[] { "[Account].[PARENTH1].[REVENUE]", "[Account].[PARENTH1].[RENT]" }, Api.GetRowAxisMembers(sheet, "000"));
                // With Replace checked, the selected NETINCOME row gives way to the inserted
                // members, and A3 now shows Rent.
                Assert.Contains("Rent", (string)sheet.get_Range("A3").Formula);
            });
        }
    }
}
