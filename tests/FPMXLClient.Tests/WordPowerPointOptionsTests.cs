/*
 * Each test plays its scenario first in a Word, then in a PowerPoint, through the shared InOffice
 * harness. The add-in is driven by ribbon clicks, played dialogs and the automation API. The tests
 * collect strings into one list and assert them all only after the temporary files are deleted.
 * The helpers turn ribbon ids into clicks, wait out the add-in's timers, insert an account through
 * the Insert dialog, and lock a context member for the current file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FPMXLClient.Office;
using Microsoft.Office.Core;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

namespace FPMXLClient.Tests
{
    // Options kept with a Word document or a presentation: context members locked for it and the option to clear
    // its data on save. Each test starts the add-in in a Word and a PowerPoint of its own, connected to the sample
    // model, and makes the fixture's Excel the host again at the end.
    [Collection("AddIn")]
    public class WordPowerPointOptionsTests
    {
        private readonly AddInFixture _addIn;

        public WordPowerPointOptionsTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        /// <summary>
        /// Missing.Value is what Word's COM methods take, by ref, for an omitted optional argument.
        /// </summary>
        private static object Missing => System.Reflection.Missing.Value;

        private void InOffice(object office, Action<Connect, EPMAddInAutomation> test) => WordPowerPointTokenTests.InOffice(_addIn, office, test);

        private static void Click(Connect connect, string id) => connect.RibbonOnAction(new RibbonControl(id));

        // Lets the add-in's timers run (Word's selection watch) as the user's pause does.
        private static void Pause()
        {
            // About 0.6 s in 20 ms steps, pumping messages each time so timer ticks on this thread
            // are handled; a single Sleep would hold them back.
            for (var until = DateTime.Now.AddSeconds(0.6); DateTime.Now < until; System.Threading.Thread.Sleep(20))
                Application.DoEvents();
        }

        private static void InsertData(Connect connect, string account)
        {
            using (In("Insert", form => Find<ComboBox>(form, "Account").SelectedItem = account, "OK"))
                Click(connect, "InsertData");
        }

        // SetContextOptions locks the member for the file, then ends in the platform's stop (the context bar's WPF view).
        private static void LockForTheFile(EPMAddInAutomation api, string dimension, string member)
        {
            var stop = Record.Exception(() => api.SetContextOptions("document", Finance, dimension, member));
            // An exception passes only if its message has the reflection wrapper's text; any other
            // exception fails the test and shows its message.
            Assert.True(stop == null || stop.Message.Contains("target of an invocation"), stop?.Message);
        }

        /// <summary>
        /// A GUID in the name keeps each file apart in the shared temp folder.
        /// </summary>
        private static string Temp(string extension) => Path.Combine(Path.GetTempPath(), "h9-" + Guid.NewGuid().ToString("N") + extension);

        [Fact]
        public void ContextMembersLockedForADocumentOrAPresentationAreLockedAgainWhenTheSavedFileIsOpened()
        {
            var word = new Word.Application();
            var powerPoint = new PowerPoint.Application();
            string docx = Temp(".docx"), pptx = Temp(".pptx");
            var shown = new List<string>();
            try
            {
                InOffice(word, (connect, api) =>
                {
                    object path = docx, no = false, missing = Missing;
                    var document = word.Documents.Add(ref missing, ref missing, ref missing, ref missing);
                    InsertData(connect, "Salaries");
                    // Lets the add-in's timers see the inserted field before members are locked
                    // for the file.
                    Pause();
                    LockForTheFile(api, "Entity", "US");
                    LockForTheFile(api, "Time", "2024.Q1");
                    document.SaveAs(ref path);
                    document.Close(ref no, ref missing, ref missing);
                    // After the close, the context is moved to other members, so US and 2024.Q1
                    // can come back only from what the saved file kept.
                    api.SetContextMember(Finance, "Entity", "FR");
                    api.SetContextMember(Finance, "Time", "2024.Q2");
                    word.Documents.Open(ref path, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing,
                        ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
                    // The user's click into the opened document (the document's change stops at the platform before it).
                    Pause();
                    shown.Add(api.GetContextMember(Finance, "Entity") + " " + api.GetContextMember(Finance, "Time"));
                    api.SetContextMember(Finance, "Entity", "WORLD");
                });
                InOffice(powerPoint, (connect, api) =>
                {
                    var presentation = powerPoint.Presentations.Add();
                    LockForTheFile(api, "Entity", "US");
                    presentation.SaveAs(pptx);
                    presentation.Close();
                    api.SetContextMember(Finance, "Entity", "FR");
                    // Unlike in Word, the member is read straight after Open, with no pause.
                    powerPoint.Presentations.Open(pptx);
                    shown.Add(api.GetContextMember(Finance, "Entity"));
                    api.SetContextMember(Finance, "Entity", "WORLD");
                });
            }
            finally
            {
                File.Delete(docx);
                File.Delete(pptx);
            }
            // Members come back as unique names; e.g. US is read as [Entity].[PARENTH1].[US].
            Assert.Equal(new[] { "[Entity].[PARENTH1].[US] [Time].[PARENTH1].[2024.Q1]", "[Entity].[PARENTH1].[US]" }, shown);
        }

        // The options dialog of the document or presentation: its file options' page, the option to clear data on save set.
        private static void ClearDataOnSave(Connect connect, string button) => DocumentOptionsFileTests.FileOption(connect, button, "ClearDataOnSave", true);

        [Fact]
        public void ADocumentOrAPresentationSavedWithTheOptionToClearDataKeepsNoValuesUntilARefresh()
        {
            var word = new Word.Application();
            var powerPoint = new PowerPoint.Application();
            string docx = Temp(".docx"), pptx = Temp(".pptx");
            var shown = new List<string>();
            try
            {
                InOffice(word, (connect, api) =>
                {
                    object path = docx, missing = Missing;
                    var document = word.Documents.Add(ref missing, ref missing, ref missing, ref missing);
                    InsertData(connect, "Revenue");
                    InsertData(connect, "Rent");
                    ClearDataOnSave(connect, "WordOptionsButton");
                    // The document saved is not the active one.
                    word.Documents.Add(ref missing, ref missing, ref missing, ref missing);
                    // Right after the save, both fields' results are expected empty, so the join
                    // gives ","; only the refresh fills them with 2000 and 100.
                    document.SaveAs(ref path);
                    Func<string> results = () => string.Join(",", document.Fields.Cast<Word.Field>().Select(f => f.Result.Text));
                    shown.Add(results());
                    // Activated first, because the blank document added above would otherwise be
                    // active when the refresh is clicked.
                    document.Activate();
                    Click(connect, "RefreshDefaultButton");
                    shown.Add(results());
                });
                InOffice(powerPoint, (connect, api) =>
                {
                    var presentation = powerPoint.Presentations.Add();
                    presentation.Slides.Add(1, PowerPoint.PpSlideLayout.ppLayoutBlank);
                    InsertData(connect, "Revenue");
                    // Plain text in a second shape shows that the option clears only token shapes:
                    // its text survives the save, giving ",Plain text".
                    presentation.Slides[1].Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, 100, 20).TextFrame.TextRange.Text = "Plain text";
                    ClearDataOnSave(connect, "PresentationOptionsButton");
                    presentation.SaveAs(pptx);
                    Func<string> texts = () => string.Join(",", presentation.Slides[1].Shapes.Cast<PowerPoint.Shape>().Select(s => s.TextFrame.TextRange.Text));
                    shown.Add(texts());
                    Click(connect, "RefreshDefaultButton");
                    shown.Add(texts());
                });
            }
            finally
            {
                File.Delete(docx);
                File.Delete(pptx);
            }
            // The order is Word before and after the refresh, then the slide before and after;
            // e.g. "2000,Plain text" is the Revenue token filled again beside the untouched text.
            Assert.Equal(new[] { ",", "2000,100", ",Plain text", "2000,Plain text" }, shown);
        }
    }
}
