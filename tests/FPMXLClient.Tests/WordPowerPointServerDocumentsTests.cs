/*
 * Each test saves a new Word document and a new presentation through the add-in's save commands,
 * closes it, and opens it back through the add-in's open commands. It then asserts the full name
 * of what is active at the end, which shows the local path the add-in opened it from. Dialogs are
 * answered by DialogPlay scopes set up around each click or API call. The team-folder test also
 * keeps the error text shown for a file the server lacks. The My Reports test points the local
 * root at a fresh temp folder and restores it.
 */
using System;
using System.IO;
using System.Windows.Forms;
using FPMXLClient.Office;
using Microsoft.Office.Core;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

namespace FPMXLClient.Tests
{
    // Word documents and presentations saved to the server or to My Reports and opened back: in Word
    // a document is opened in Word, in PowerPoint a presentation in PowerPoint. Each test starts the add-in in a Word and a
    // PowerPoint of its own, connected to the sample model, and makes the fixture's Excel the host again at the end.
    [Collection("AddIn")]
    public class WordPowerPointServerDocumentsTests
    {
        private readonly AddInFixture _addIn;

        public WordPowerPointServerDocumentsTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        // Starts the add-in in the host given, plays the test, and answers the full name of the document or presentation
        // active at its end.
        private string InOffice(object office, Action<Connect, EPMAddInAutomation> test)
        {
            WordPowerPointTokenTests.InOffice(_addIn, office, test);
            // A Word host gives its active document's name; any other host is cast to PowerPoint,
            // and no active presentation gives null.
            return (office as Word.Application)?.ActiveDocument?.FullName ?? ((PowerPoint.Application)office).ActivePresentation?.FullName;
        }

        private static void Click(Connect connect, string id) => connect.RibbonOnAction(new RibbonControl(id));

        private static void CloseDocument(Word.Application word)
        {
            // Closing with false discards changes, so Word shows no save prompt.
            object no = false, missing = Type.Missing;
            word.ActiveDocument.Close(ref no, ref missing, ref missing);
        }

        private static void NewDocument(Word.Application word)
        {
            object missing = Type.Missing;
            word.Documents.Add(ref missing, ref missing, ref missing, ref missing);
        }

        // The server's file browser of the library (its title), the Company team's folder and the file named.
        private static IDisposable InTeamFolder(string library, string fileName) => In(library, form =>
        {
            // Both fields are filled before OK, so one answer serves the save and the open
            // dialogs.
            Find<ComboBox>(form, "Teams").SelectedItem = "Company";
            Find<TextBox>(form, "FileName").Text = fileName;
        }, "OK");

        [Fact]
        public void ADocumentOrAPresentationSavedToATeamFolderOfTheServerOpensBackAndANameTheServerDoesNotHoldIsRefused()
        {
            var word = new Word.Application();
            string refused = null;
            var opened = InOffice(word, (connect, api) =>
            {
                NewDocument(word);
                // The name has its extension here but not in PowerPoint, yet both end as .docx and
                // .pptx in the asserted paths.
                using (InTeamFolder("Document", "Plan9.docx"))
                    Click(connect, "SaveReports");
                CloseDocument(word);
                using (InTeamFolder("Document", "Plan9.docx"))
                    Click(connect, "OpenRootFolder");
            });
            var powerPoint = new PowerPoint.Application();
            var presented = InOffice(powerPoint, (connect, api) =>
            {
                powerPoint.Presentations.Add();
                using (InTeamFolder("Presentation", "Plan9"))
                    api.SaveToServerRootFolder();
                powerPoint.ActivePresentation.Close();
                // The handler keeps the error text and closes the form itself.
                using (In("Error", form => { refused = MessageText(form); form.Close(); }, null))
                    api.OpenSpecificDocument("Nothing.pptx", "COMPANY", string.Empty, string.Empty);
                // The open that must succeed comes after the refused one, so Plan9 is the
                // presentation active at the end.
                api.OpenSpecificDocument("Plan9.pptx", "COMPANY", string.Empty, string.Empty);
            });
            // A file opened from a team folder is expected under the local temp root, not where it
            // was saved from.
            Assert.Equal(Path.Combine(FilesManagementHelper.LocalTempRootPath, "Plan9.docx"), opened);
            Assert.Equal(Path.Combine(FilesManagementHelper.LocalTempRootPath, "Plan9.pptx"), presented);
            Assert.Equal("The server has no file Presentation/COMPANY/Nothing.pptx.", refused);
        }

        [Fact]
        public void ADocumentOrAPresentationSavedToMyReportsOpensBack()
        {
            var root = FilesManagementHelper.LocalRootPath;
            // A random temp folder keeps these reports apart from other runs; the finally puts the
            // shared static root back.
            FilesManagementHelper.LocalRootPath = Path.Combine(Path.GetTempPath(), "WordPowerPointServerDocumentsTests-" + Path.GetRandomFileName());
            try
            {
                var word = new Word.Application();
                var opened = InOffice(word, (connect, api) =>
                {
                    NewDocument(word);
                    using (In("Addin opensave save report", form => ByLabel(form, "File name:").Text = "Mine.docx", "Save"))
                        Click(connect, "SaveMyReports");
                    CloseDocument(word);
                    using (In("Addin opensave select report", form => ByLabel(form, "File name:").Text = "Mine.docx", "Open"))
                        Click(connect, "OpenMyReports");
                });
                var powerPoint = new PowerPoint.Application();
                var presented = InOffice(powerPoint, (connect, api) =>
                {
                    powerPoint.Presentations.Add();
                    using (In("Addin opensave save report", form => ByLabel(form, "File name:").Text = "Mine.pptx", "Save"))
                        api.SaveMyReports();
                    powerPoint.ActivePresentation.Close();
                    using (In("Addin opensave select report", form => ByLabel(form, "File name:").Text = "Mine.pptx", "Open"))
                        Click(connect, "OpenMyReports");
                });
                // My Reports files are expected in the root's Reports subfolder, e.g.
                // root\Reports\Mine.docx.
                Assert.Equal(Path.Combine(FilesManagementHelper.LocalRootPath, "Reports", "Mine.docx"), opened);
                Assert.Equal(Path.Combine(FilesManagementHelper.LocalRootPath, "Reports", "Mine.pptx"), presented);
            }
            finally
            {
                FilesManagementHelper.LocalRootPath = root;
            }
        }
    }
}
