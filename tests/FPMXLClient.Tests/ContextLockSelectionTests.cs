/*
 * Checks how a context lock interacts with the user's own context selection. In Excel, one sheet's
 * reports are compared with another sheet locked to a different Entity. In Word and PowerPoint,
 * the Entity context is recorded after each document is locked and closed. Lock calls
 * SetContextOptions and accepts the exception that follows it. B2 reads the report's first data
 * value, and Pause pumps messages so the add-in's timers can run between steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

namespace FPMXLClient.Tests
{
    /// <summary>
    /// Selecting the member that the active sheet locks changes the user's selection (the locked sheet's reports
    /// still read the lock), and the lock of a Word document or a presentation no longer applies once it is closed.
    /// </summary>
    [Collection("AddIn")]
    public class ContextLockSelectionTests
    {
        private readonly AddInFixture _addIn;

        public ContextLockSelectionTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        // SetContextOptions locks the member, then ends in the platform's stop (the context bar's WPF view under Mono).
        private static void Lock(EPMAddInAutomation api, object file, string member)
        {
            // Record.Exception returns the exception instead of throwing it. Only no exception, or
            // one whose message names a target of an invocation (reflection's
            // TargetInvocationException), is accepted; any other message is shown as the failure.
            var stop = Record.Exception(() => api.SetContextOptions(file, Finance, "Entity", member));
            Assert.True(stop == null || stop.Message.Contains("target of an invocation"), stop?.Message);
        }

        /// <summary>
        /// Value2 comes back as an object, so it is converted before values are compared.
        /// </summary>
        private static double B2(Excel.Worksheet sheet) => Convert.ToDouble(sheet.get_Range("B2").Value2);

        [Fact]
        public void SelectingTheMemberTheSheetLocksChangesTheSelectionThatTheOtherSheetsRead()
        {
            var book = NewWorkbook(_addIn.App);
            Connected(Api, () =>
            {
                // FR is selected before the first report, so the free sheet holds FR revenue.
                Api.SetContextMember(Finance, "Entity", "FR");
                var free = (Excel.Worksheet)book.ActiveSheet;
                try
                {
                    Api.CreateReport(free, Finance, "Revenue", "2024.Q1", 0, "REVENUE", 0, null);
                    double fr = B2(free);
                    // Excel activates the added sheet, so the lock that follows applies to it and
                    // not to the free sheet.
                    var locked = (Excel.Worksheet)book.Worksheets.Add(After: free);
                    Lock(Api, locked, "US");
                    Assert.True(Api.SetContextMember(Finance, "Entity", "US"));
                    Api.CreateReport(locked, Finance, "Revenue", "2024.Q1", 0, "REVENUE", 0, null);
                    double us = B2(locked);
                    // FR and US revenue differ, so each later equality shows which member a sheet
                    // read.
                    Assert.NotEqual(fr, us);

                    free.Activate();
                    Api.RefreshActiveSheet();
                    // The selection made while the locked sheet was active still changed the
                    // user's context, so the free sheet now shows US.
                    Assert.Equal("[Entity].[PARENTH1].[US]", Api.GetContextMember(Finance, "Entity"));
                    Assert.Equal(us, B2(free));

                    Api.SetContextMember(Finance, "Entity", "FR");
                    locked.Activate();
                    Api.RefreshActiveSheet();
                    // The user's context is FR again, but the locked sheet still reads US.
                    Assert.Equal(us, B2(locked));
                }
                finally
                {
                    book.Close(false);
                    // Puts the context back to WORLD even if an assertion failed.
                    Api.SetContextMember(Finance, "Entity", "WORLD");
                }
            });
        }

        // Lets the add-in's timers run (Word's selection watch) as the user's pause does.
        private static void Pause()
        {
            // Pumps the message queue for 0.6 s in 20 ms sleeps, so timer ticks are handled as
            // they would be during a user's pause.
            for (var until = DateTime.Now.AddSeconds(0.6); DateTime.Now < until; System.Threading.Thread.Sleep(20))
                Application.DoEvents();
        }

        private static void InsertData(Connect connect)
        {
            // Inserts Salaries data from the ribbon, with the Insert dialog answered by choosing
            // Salaries in Account and pressing OK.
            using (In("Insert", form => Find<ComboBox>(form, "Account").SelectedItem = "Salaries", "OK"))
                connect.RibbonOnAction(new Microsoft.Office.Core.RibbonControl("InsertData"));
        }

        [Fact]
        public void AClosedDocumentsOrPresentationsLockNoLongerAppliesAndOneStillOpenKeepsItsOwn()
        {
            var word = new Word.Application();
            var powerPoint = new PowerPoint.Application();
            var shown = new List<string>();
            // Reads the Entity context as a unique name; the final assertion keeps only the member
            // part.
            Func<EPMAddInAutomation, string> entity = api => api.GetContextMember(Finance, "Entity");
            WordPowerPointTokenTests.InOffice(_addIn, word, (connect, api) =>
            {
                // Word's COM methods take their optional arguments by ref, so they need variables:
                // no is SaveChanges = false, and missing fills the other optional arguments.
                object no = false, missing = System.Reflection.Missing.Value;
                api.SetContextMember(Finance, "Entity", "US");
                var first = word.Documents.Add(ref missing, ref missing, ref missing, ref missing);
                InsertData(connect);
                Pause();
                Lock(api, "document", "FR");
                var second = word.Documents.Add(ref missing, ref missing, ref missing, ref missing);
                Pause();
                Lock(api, "document", "WORLD");
                // With the second document locked to WORLD, the context reads WORLD. Closing it
                // gives US, the user's selection; after the pause the first document's FR lock
                // applies again; closing that gives US.
                shown.Add(entity(api));
                second.Close(ref no, ref missing, ref missing);
                shown.Add(entity(api));
                // The user's click into the document still open locks its own again.
                Pause();
                shown.Add(entity(api));
                first.Close(ref no, ref missing, ref missing);
                shown.Add(entity(api));
                api.SetContextMember(Finance, "Entity", "WORLD");
            });
            WordPowerPointTokenTests.InOffice(_addIn, powerPoint, (connect, api) =>
            {
                api.SetContextMember(Finance, "Entity", "US");
                var first = powerPoint.Presentations.Add();
                Lock(api, "document", "FR");
                var second = powerPoint.Presentations.Add();
                Lock(api, "document", "WORLD");
                // PowerPoint reads WORLD while the second presentation is locked, FR once only the
                // first is open, and US when both are closed.
                shown.Add(entity(api));
                // The presentation still open is active again (its window's activation), with its own lock.
                second.Close();
                shown.Add(entity(api));
                first.Close();
                shown.Add(entity(api));
                api.SetContextMember(Finance, "Entity", "WORLD");
            });
            // Each name is cut to its last segment without brackets: "[Entity].[PARENTH1].[FR]"
            // becomes "FR". The first four values come from Word, the last three from PowerPoint.
            Assert.Equal(new[] { "WORLD", "US", "FR", "US", "WORLD", "FR", "US" }, shown.Select(m => m.Split('.').Last().Trim('[', ']')));
        }
    }
}
