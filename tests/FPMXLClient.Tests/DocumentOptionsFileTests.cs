/*
 * Checks that the options of a Word document or a presentation survive saving the file and opening
 * it again. FileOption opens the options dialog with a ribbon button inside an In scope that waits
 * for a window titled "Sheet Options". It then uses reflection to read, and optionally set, a
 * boolean property of the object shown in the PropertyGrid on the "Workbook Options" tab.
 * SavedAndOpened saves the document, closes it without saving again and reopens it from disk, so
 * any option read afterwards comes from the file. Temporary files get GUID names and are deleted
 * in finally blocks before the assertions run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

namespace FPMXLClient.Tests
{
    // The options of a Word document or a presentation (its options dialog's "Workbook Options" page) are kept in
    // its file and read when it is opened. Each test starts the add-in in a Word or PowerPoint of its own.
    [Collection("AddIn")]
    public class DocumentOptionsFileTests
    {
        private readonly AddInFixture _addIn;

        public DocumentOptionsFileTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        /// <summary>
        /// Drops the automation API that WordPowerPointTokenTests.InOffice passes in, because these
        /// tests only use Connect.
        /// </summary>
        private void InOffice(object office, Action<Connect> test) => WordPowerPointTokenTests.InOffice(_addIn, office, (connect, api) => test(connect));

        // The document saved to a new file, closed and opened from it.
        private static Word.Document SavedAndOpened(Word.Application word, Word.Document document, string docx)
        {
            // Word's COM methods take ref parameters, so the path, false and Missing.Value are
            // held in object variables.
            object path = docx, no = false, missing = System.Reflection.Missing.Value;
            document.SaveAs(ref path);
            // False is Close's SaveChanges argument, so the file on disk stays exactly as SaveAs
            // wrote it.
            document.Close(ref no, ref missing, ref missing);
            // The reopened document is a new object; the old reference points to a closed
            // document.
            return word.Documents.Open(ref path, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing,
                ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
        }

        // The options dialog: the file options' page, an option set (when given) and read; OK keeps them, else Cancel.
        internal static bool FileOption(Connect connect, string button, string option, bool? set = null)
        {
            // Stays false if the dialog never shows up, since only the fill sets it.
            bool shown = false;
            using (In("Sheet Options", form =>
            {
                // Single throws if the tabs control has no page titled "Workbook Options" or has
                // more than one.
                var page = Find<TabControl>(form, "tabs").TabPages.Cast<TabPage>().Single(p => p.Text == "Workbook Options");
                var options = page.Controls.OfType<PropertyGrid>().Single().SelectedObject;
                // The value is read before any change, so a call that sets an option returns the
                // value the dialog opened with, not the new one.
                shown = (bool)options.GetType().GetProperty(option).GetValue(options);
                // A read-only visit ends with Cancel so nothing changes; a visit that sets a value
                // ends with OK so the value is kept.
                if (set != null)
                    options.GetType().GetProperty(option).SetValue(options, set.Value);
            }, set == null ? "Cancel" : "OK"))
                connect.RibbonOnAction(new RibbonControl(button));
            return shown;
        }

        [Fact]
        public void RefreshOnOpenSetForADocumentOrAPresentationIsThereWhenItsSavedFileIsOpened()
        {
            var word = new Word.Application();
            var powerPoint = new PowerPoint.Application();
            // GUID file names keep one run's files apart from another's in the shared temp folder.
            string docx = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".docx"), pptx = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pptx");
            var shown = new List<bool>();
            try
            {
                InOffice(word, connect =>
                {
                    object missing = System.Reflection.Missing.Value;
                    var document = word.Documents.Add(ref missing, ref missing, ref missing, ref missing);
                    // Set in two visits of the dialog: the second keeps them again.
                    FileOption(connect, "WordOptionsButton", "ClearDataOnSave", true);
                    // Setting the second option in a new visit shows that OK also keeps the option
                    // set in the earlier visit.
                    FileOption(connect, "WordOptionsButton", "RefreshOnOpen", true);
                    SavedAndOpened(word, document, docx);
                    // These reads happen after the reopen, so they show what the file kept.
                    shown.Add(FileOption(connect, "WordOptionsButton", "ClearDataOnSave"));
                    shown.Add(FileOption(connect, "WordOptionsButton", "RefreshOnOpen"));
                });
                InOffice(powerPoint, connect =>
                {
                    var presentation = powerPoint.Presentations.Add();
                    FileOption(connect, "PresentationOptionsButton", "RefreshOnOpen", true);
                    // SaveAs, Close and Open give the PowerPoint option the same round trip
                    // through a file as the Word one.
                    presentation.SaveAs(pptx);
                    presentation.Close();
                    powerPoint.Presentations.Open(pptx);
                    shown.Add(FileOption(connect, "PresentationOptionsButton", "RefreshOnOpen"));
                });
            }
            finally
            {
                File.Delete(docx);
                File.Delete(pptx);
            }
            // Three true values: the two Word options and the one PowerPoint option, in the order
            // they were read.
            Assert.Equal(new[] { true, true, true }, shown);
        }

        [Fact]
        public void ADocumentOpenedFromAFileSavedToClearDataClearsItsDataWhenSaved()
        {
            var word = new Word.Application();
            string docx = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".docx");
            string saved = null;
            try
            {
                InOffice(word, connect =>
                {
                    object path = docx, missing = System.Reflection.Missing.Value;
                    var document = word.Documents.Add(ref missing, ref missing, ref missing, ref missing);
                    FileOption(connect, "WordOptionsButton", "ClearDataOnSave", true);
                    // The reference is replaced because the document from before the save has been
                    // closed.
                    document = SavedAndOpened(word, document, docx);
                    using (In("Insert", form => Find<ComboBox>(form, "Account").SelectedItem = "Revenue", "OK"))
                        connect.RibbonOnAction(new RibbonControl("InsertData"));
                    // "2000" shows the insert put data into the field before the save.
                    Assert.Equal("2000", document.Fields.Cast<Word.Field>().Single().Result.Text);
                    // The save goes to the same path; the ClearDataOnSave option that came back
                    // from the file is what should empty the field.
                    document.SaveAs(ref path);
                    // Read after the save, so it records the field as the save left it.
                    saved = document.Fields.Cast<Word.Field>().Single().Result.Text;
                });
            }
            finally
            {
                File.Delete(docx);
            }
            // An empty string means the save cleared the field's data.
            Assert.Equal(string.Empty, saved);
        }
    }
}
