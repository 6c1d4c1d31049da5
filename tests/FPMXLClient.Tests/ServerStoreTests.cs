/*
 * Tests the add-in's server-side stores: root folder documents, Data Manager packages and files,
 * journals, transformation files, the content library, book templates and comments. Each test
 * calls the automation API or a ribbon action and plays the dialogs it opens. A dialog scope from
 * InDialog has to be opened before the call that shows the dialog, and nested usings stack several
 * expected dialogs for one call. Results are read from the dialogs' list controls, or from the
 * workbook left active, while the form is still open. All tests but the teams one run inside
 * Connected; the teams test logs on per user instead.
 */
using System;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using Xunit;

namespace FPMXLClient.Tests
{
    [Collection("AddIn")]
    public class ServerStoreTests
    {
        /// <summary>
        /// Used both to log on and to choose the active Data Manager connection.
        /// </summary>
        private const string Finance = "Class=BPC10MS;AppSetName=SAMPLE;Application=Finance;ServerUrl=local";

        private readonly AddInFixture _addIn;

        public ServerStoreTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        // Plays the user in the next dialog of that title while the scope lasts: fills it, then clicks a button (none: leaves it
        // to the filling).
        private static IDisposable InDialog(string title, Action<Form> fill, string button) => DialogPlay.In(title, fill, button);

        private static string MessageText(Form box) => DialogPlay.MessageText(box);

        /// <summary>
        /// Searches nested children by name and takes the first match. A missing name throws from
        /// First instead of returning null.
        /// </summary>
        private static Control Find(Form form, string name) => form.Controls.Find(name, true).First();

        private static void Choose(Form form, string list, string item) => ((ListBox)Find(form, list)).SelectedItem = item;

        // Runs the test connected; a dialog that no step of it plays is closed after 10 s and fails the test.
        private void Connected(Action test) => DialogPlay.Connected(Api, test);

        // Opening a workbook in the in-memory Excel runs the add-in's sheet events, which stop on WPF under Mono (the platform's
        // stop): the add-in then shows an error box, which is dismissed.
        private static IDisposable DismissPlatformError() => InDialog("Error", form => form.Close(), null);

        /// <summary>
        /// Workbooks.Add can throw after the book exists, so the result comes from ActiveWorkbook
        /// and not from Add's return value.
        /// </summary>
        private Excel.Workbook NewWorkbook()
        {
            try
            {
                _addIn.App.Workbooks.Add();
            }
            catch (TypeLoadException)
            {
                // The sheet events' platform stop (see DismissPlatformError); the workbook is made.
            }
            return _addIn.App.ActiveWorkbook;
        }

        /// <summary>
        /// The save dialog is given the same file name so the server document is overwritten.
        /// Reopening it and reading A2 shows the change reached the server, not only the local copy
        /// that was closed without saving.
        /// </summary>
        [Fact]
        public void ADocumentOpenedFromTheServersRootFolderIsChangedAndSavedBack()
        {
            Connected(() =>
            {
                using (DismissPlatformError())
                using (InDialog("Document", form => Choose(form, "Files", "My notes.xlsx"), "OK"))
                    Api.OpenServerRootFolder();
                var workbook = _addIn.App.ActiveWorkbook;
                Assert.Equal("My notes.xlsx", workbook.Name);
                ((Excel.Worksheet)workbook.ActiveSheet).get_Range("A2").Value2 = "Saved back";

                using (InDialog("Document", form => Find(form, "FileName").Text = "My notes.xlsx", "OK"))
                    Api.SaveToServerRootFolder();
                workbook.Close(false);

                using (DismissPlatformError())
                using (InDialog("Document", form => Choose(form, "Files", "My notes.xlsx"), "OK"))
                    Api.OpenServerRootFolder();
                Assert.Equal("Saved back", ((Excel.Worksheet)_addIn.App.ActiveWorkbook.ActiveSheet).get_Range("A2").Value2);
                _addIn.App.ActiveWorkbook.Close(false);
            });
        }

        [Fact]
        public void APackageRunWithItsPromptAnsweredShowsInTheStatusList()
        {
            Connected(() =>
            {
                // The Data Manager connection is set first because the package run and the status
                // dialog use it. The prompt's CATEGORY box is filled with ACTUAL. Status entry 0
                // must then end with the user, the group and package, the result and that answer.
                Api.SetActiveDataManagerConnection(Finance);
                using (InDialog("Run package", form => Find(form, "CATEGORY").Text = "ACTUAL", "OK"))
                    Api.DataManagerRunPackage("Clear", "Data loads", string.Empty);

                Api.DataManagerOpenViewStatusDialog();
                var statusList = Application.OpenForms.OfType<UIActions.PackageStatusDialog>().Single();
                var newest = (string)statusList.Statuses[0];
                statusList.Close();
                Assert.EndsWith("admin  Data loads/Clear  Succeeded  CATEGORY=ACTUAL", newest);
            });
        }

        [Fact]
        public void AFileUploadedToTheDataManagerIsDownloadedBackAndAMissingOneIsRefused()
        {
            Connected(() =>
            {
                Api.SetActiveDataManagerConnection(Finance);
                var dataManager = new EPMAddInDMAutomation();
                // The two downloads differ only in their last argument. COMPANY, where the file
                // was uploaded, returns the same UTF-8 text. SALES has no such file, so the call
                // must throw.
                dataManager.Upload(Encoding.UTF8.GetBytes("Account,Amount\nRENT,120"), "DataManagement", "DataManagementFile", "DataFiles", "rent.csv", "COMPANY");

                Assert.Equal("Account,Amount\nRENT,120", Encoding.UTF8.GetString(dataManager.Download("DataManagement", "DataManagementFile", "DataFiles", "rent.csv", "COMPANY")));
                Assert.ThrowsAny<Exception>(() => dataManager.Download("DataManagement", "DataManagementFile", "DataFiles", "rent.csv", "SALES"));
            });
        }

        [Fact]
        public void TheJournalsOpenWithTheLinesOfTheOneChosen()
        {
            Connected(() =>
            {
                // Both arrays are filled inside the callback, before Close is clicked, because the
                // lists can be read only while the form is open.
                string[] journals = null, lines = null;
                using (InDialog("Journals", form =>
                {
                    journals = ((ListBox)Find(form, "Journals")).Items.Cast<string>().ToArray();
                    lines = ((ListBox)Find(form, "Lines")).Items.Cast<string>().ToArray();
                }, "Close"))
                    _addIn.Connect.RibbonOnAction(new Microsoft.Office.Core.RibbonControl("OpenJournals"));

                Assert.Equal(new[] { "1  2024-04-03T09:00:00  admin  Rent accrual  Posted" }, journals);
                Assert.Equal(2, lines.Length);
                Assert.StartsWith("Account=RENT  Entity=US", lines[0]);

                // The query carries the context: none of the journals lies in the budget.
                Api.SetContextMember(Finance, "Category", "BUDGET");
                // journals is overwritten by this second dialog, so Empty checks the BUDGET
                // listing and not the first one.
                using (InDialog("Journals", form => journals = ((ListBox)Find(form, "Journals")).Items.Cast<string>().ToArray(), "Close"))
                    _addIn.Connect.RibbonOnAction(new Microsoft.Office.Core.RibbonControl("OpenJournals"));
                Assert.Empty(journals);
            });
        }

        [Fact]
        public void TheRootFolderOffersTheTeamsFoldersOnlyToAUserWhoseTasksAllowIt()
        {
            // Logs on as the given user, reads the Teams combo of the document dialog and cancels
            // it. The connection is closed in finally, so the second user's logon starts fresh.
            // admin is offered two team folders besides its own, and planner only its own.
            string[] TeamsOffered(string user, string password)
            {
                string[] teams = null;
                Api.SilentConnect(Finance, user, password);
                try
                {
                    using (InDialog("Document", form => teams = ((ComboBox)Find(form, "Teams")).Items.Cast<string>().ToArray(), "Cancel"))
                        Api.OpenServerRootFolder();
                }
                finally
                {
                    Api.CloseConnection(Finance);
                }
                return teams;
            }

            Assert.Equal(new[] { "(my folder)", "Company", "Sales team" }, TeamsOffered("admin", "sample-admin"));
            Assert.Equal(new[] { "(my folder)" }, TeamsOffered("planner", "sample-planner"));
        }

        [Fact]
        public void ANewTransformationFileIsSavedToTheServerWhenItsWorkbookIsClosed()
        {
            Connected(() =>
            {
                Api.SetActiveDataManagerConnection(Finance);
                using (DismissPlatformError())
                    _addIn.Connect.RibbonOnAction(new Microsoft.Office.Core.RibbonControl("NewTransformationFile"));
                var workbook = _addIn.App.ActiveWorkbook;
                ((Excel.Worksheet)workbook.ActiveSheet).get_Range("A5").Value2 = "ENTITY=*COL(2)";

                // Closing the new workbook raises two dialogs in turn. First a box whose Yes
                // button is found among all nested controls and clicked. Then the save dialog,
                // where the Company team and the name Sales.xlsx are chosen.
                using (InDialog("Idmps", form => Controls(form).OfType<Button>().First(b => b.Text == "Yes").PerformClick(), null))
                using (InDialog("Transformation", form =>
                {
                    ((ComboBox)Find(form, "Teams")).SelectedItem = "Company";
                    Find(form, "FileName").Text = "Sales.xlsx";
                }, "OK"))
                    workbook.Close(false);
                // The status form stays open after the save and lists the validation message
                // before the save message. It is closed here after reading.
                var status = Application.OpenForms.OfType<Connection.TransformationFileValidationStatusForm>().Single();
                var messages = ((ListBox)Find(status, "Messages")).Items.Cast<string>().ToArray();
                status.Close();
                Assert.Equal(new[] { "The transformation file is valid.", "Saved on the server: Sales.xlsx" }, messages);

                // Reopening Sales.xlsx from the Company team and reading A5 shows the mapping text
                // was stored on the server.
                using (DismissPlatformError())
                using (InDialog("Transformation", form =>
                {
                    ((ComboBox)Find(form, "Teams")).SelectedItem = "Company";
                    Choose(form, "Files", "Sales.xlsx");
                }, "OK"))
                    _addIn.Connect.RibbonOnAction(new Microsoft.Office.Core.RibbonControl("ManageTransformationFiles"));
                Assert.Equal("ENTITY=*COL(2)", ((Excel.Worksheet)_addIn.App.ActiveWorkbook.ActiveSheet).get_Range("A5").Value2);
                _addIn.App.ActiveWorkbook.Close(false);
            });
        }

        /// <summary>
        /// Flattens the control tree depth-first, each parent before its children, so controls
        /// inside panels are reached.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> Controls(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));

        [Fact]
        public void TheActiveWorkbookIsPostedToTheContentLibrary()
        {
            // The book is made before logging on and is the active workbook when the library
            // dialog posts.
            var workbook = NewWorkbook();
            Connected(() =>
            {
                string[] library = null;
                // Post is clicked inside the dialog and the Documents list is read right after it,
                // while the form is still open.
                using (InDialog("Content library", form =>
                {
                    Find(form, "Name").Text = "Posted plan.xlsx";
                    ((Button)Find(form, "Post")).PerformClick();
                    library = ((ListBox)Find(form, "Documents")).Items.Cast<string>().ToArray();
                }, "Close"))
                    _addIn.Connect.RibbonOnAction(new Microsoft.Office.Core.RibbonControl("ContentLibraryButton"));
                workbook.Close(false);

                Assert.Contains("Posted plan.xlsx", library);
            });
        }

        [Fact]
        public void ABookTemplateIsSavedToTheServerAndValidatedAgainstIt()
        {
            Connected(() =>
            {
                var book = NewWorkbook();
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                sheet.get_Range("A1").Value2 = "Name";
                sheet.get_Range("B1").Value2 = "Q2 book";
                sheet.get_Range("A2").Value2 = "Report";
                sheet.get_Range("B2").Value2 = "Revenue.xlsx";
                sheet.get_Range("A3").Value2 = "Entity";
                sheet.get_Range("B3").Value2 = "US;XX";

                // A1:B3 hold name/value rows naming the Entity list US;XX. After the save, the
                // Save Book dialog lists the existing Quarterly book and the new Q2 book, and
                // validation reports XX as the missing member.
                using (InDialog("Save Book", form => Find(form, "Name").Text = "Q2 book", "OK"))
                    Api.SaveBookPublicationTemplate();
                string[] books = null;
                using (InDialog("Save Book", form => books = ((ListBox)Find(form, "Publications")).Items.Cast<string>().ToArray(), "Cancel"))
                    Api.SaveAsBookPublicationTemplate();
                string validation = null;
                using (InDialog("Book", form => { validation = MessageText(form); form.Close(); }, null))
                    Api.ValidateBookPublicationTemplate();
                book.Close(false);

                Assert.Equal(new[] { "Quarterly book", "Q2 book" }, books);
                Assert.Equal("No member XX in Entity.", validation);
            });
        }

        [Fact]
        public void ACommentAddedOnTheCurrentMembersIsFoundByItsWords()
        {
            Connected(() =>
            {
                // found is filled when the Find comments dialog runs. The expected row shows the
                // comment filed under the current members NETINCOME, WORLD, 2024.TOTAL, ACTUAL and
                // found again by the single word audit.
                InDialog("Add comment", form => Find(form, "Text").Text = "Rent to be checked by audit", "OK");
                Api.OpenAddCommentEditor();

                string[] found = null;
                InDialog("Find comments", form =>
                {
                    Find(form, "Text").Text = "audit";
                    ((Button)Find(form, "Find")).PerformClick();
                    found = ((ListBox)Find(form, "Comments")).Items.Cast<string>().ToArray();
                }, "Close");
                Api.OpenFindCommentsEditor();

                Assert.Single(found);
                Assert.Contains("NETINCOME, WORLD, 2024.TOTAL, ACTUAL  Rent to be checked by audit", found[0]);
            });
        }
    }
}
