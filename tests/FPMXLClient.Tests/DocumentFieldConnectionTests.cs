/*
 * Checks how Word fields and PowerPoint shapes behave when their connection has timed out or been
 * logged off. Each test runs inside a Word or PowerPoint started by
 * WordPowerPointTokenTests.InOffice, which hands it the add-in's Connect and automation API. The
 * tests log on as "timeout" through TimedOut or RentFieldAsTimeOut, insert data, then sleep 2.5 s
 * so that the 2 s session has expired. Refreshes and inserts run through Messages, which answers
 * OK to each message box and returns the texts shown. Each test then checks those texts, the
 * connection status and the text that is still in the document.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Xunit;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace FPMXLClient.Tests
{
    // The data of Word's fields and PowerPoint's shapes is read through the document's connection, as a report's:
    // past the session's time-out (user "timeout": 2 seconds) the user is told, the connection closes and the fields keep
    // their text; logged off, a refresh is refused as not open until a new logon, after which it reads again.
    [Collection("AddIn")]
    public class DocumentFieldConnectionTests
    {
        /// <summary>
        /// Uses DialogPlay's connection string, so the shared helpers and these assertions refer to
        /// the same connection.
        /// </summary>
        private const string Finance = DialogPlay.Finance;
        private readonly AddInFixture _addIn;

        public DocumentFieldConnectionTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        // Runs the ribbon control, answering OK to its message boxes; answers their texts.
        private static List<string> Messages(System.Action action)
        {
            var shown = new List<string>();
            // Only forms whose runtime type is named MessageBoxForm are recorded and answered OK;
            // any other form gets DialogResult.None.
            SubmitDataTests.Answering(action, form =>
            {
                if (form.GetType().Name != "MessageBoxForm")
                    return DialogResult.None;
                shown.Add(DialogPlay.MessageText(form));
                return DialogResult.OK;
            });
            // The texts come back in the order the boxes were answered, which is why the tests
            // compare whole arrays.
            return shown;
        }

        private static void Click(Connect connect, string id) => connect.RibbonOnAction(new RibbonControl(id));

        // Logs on again as "timeout" and lets its session time out.
        private static void TimedOut(EPMAddInAutomation api)
        {
            // Logging off first means the next logon starts a new session for "timeout", the user
            // whose session expires.
            api.Logoff();
            api.SilentConnect(Finance, "timeout", "sample-timeout");
        }

        // A new Word document with a field of RENT (70) inserted as "timeout".
        private static Microsoft.Office.Interop.Word.Document RentFieldAsTimeOut(Microsoft.Office.Interop.Word.Application word, Connect connect, EPMAddInAutomation api)
        {
            // Missing.Value fills the optional COM parameters of Documents.Add.
            object missing = Missing.Value;
            var document = word.Documents.Add(ref missing, ref missing, ref missing, ref missing);
            // The field is inserted under the session that is about to time out, before it
            // expires.
            TimedOut(api);
            // 70 is what the new field shows once it is inserted.
            PresentationFileTests.SetBudget("RENT", 70);
            PresentationFileTests.InsertData(connect, "Rent");
            return document;
        }

        [Fact]
        public void AWordRefreshPastTheTimeOutTellsTheUserClosesTheConnectionAndKeepsTheFieldsText()
        {
            var word = new Microsoft.Office.Interop.Word.Application();
            WordPowerPointTokenTests.InOffice(_addIn, word, (connect, api) =>
            {
                var document = RentFieldAsTimeOut(word, connect, api);
                // The budget changes to 75, so a refresh that reached the server would show 75;
                // the field still reading "70" shows that nothing was read.
                PresentationFileTests.SetBudget("RENT", 75);
                // 2500 ms is longer than the 2 s time-out, so the session has expired by the time
                // of the refresh.
                Thread.Sleep(2500);

                var shown = Messages(() => Click(connect, "RefreshDefaultButton"));

                Assert.Equal(new[] { "The session of local - SAMPLE - Finance has timed out." }, shown);
                // Status 0 means the time-out closed the connection.
                Assert.Equal(0, api.GetConnectionStatus(Finance));
                Assert.Equal("70", document.Fields.Cast<Microsoft.Office.Interop.Word.Field>().Single().Result.Text);
            });
        }

        [Fact]
        public void AnInsertIntoAPresentationPastTheTimeOutTellsTheUserAndInsertsNothing()
        {
            var powerPoint = new PowerPoint.Application();
            WordPowerPointTokenTests.InOffice(_addIn, powerPoint, (connect, api) =>
            {
                var presentation = powerPoint.Presentations.Add();
                // A blank slide gives the inserted shapes somewhere to go.
                presentation.Slides.Add(1, PowerPoint.PpSlideLayout.ppLayoutBlank);
                TimedOut(api);
                PresentationFileTests.SetBudget("SALARIES", 610);
                // This insert happens while the session is still alive, which is how the
                // presentation gets its one "610" shape.
                PresentationFileTests.InsertData(connect, "Salaries");
                Thread.Sleep(2500);

                // The second insert happens after the time-out; the text list still holding only
                // "610" shows that Rent was not added.
                var shown = Messages(() => PresentationFileTests.InsertData(connect, "Rent"));

                Assert.Equal(new[] { "The session of local - SAMPLE - Finance has timed out." }, shown);
                Assert.Equal(new[] { "610" }, PresentationFileTests.Texts(presentation));
            });
        }

        [Fact]
        public void ALoggedOffPresentationsRefreshIsRefusedAsNotOpenAndReadsAgainAfterANewLogon()
        {
            var powerPoint = new PowerPoint.Application();
            WordPowerPointTokenTests.InOffice(_addIn, powerPoint, (connect, api) =>
            {
                var presentation = powerPoint.Presentations.Add();
                presentation.Slides.Add(1, PowerPoint.PpSlideLayout.ppLayoutBlank);
                // This test stays logged on as admin, so there is no time-out; only Logoff makes
                // the refresh fail.
                PresentationFileTests.SetBudget("SALARIES", 610);
                PresentationFileTests.InsertData(connect, "Salaries");
                // The value changes to 630 before logoff, so the refresh after the new logon can
                // be seen to read again.
                PresentationFileTests.SetBudget("SALARIES", 630);
                api.Logoff();

                var shown = Messages(() => Click(connect, "RefreshDefaultButton"));

                Assert.Equal(new[] { "The connection local - SAMPLE - Finance is not open." }, shown);
                Assert.Equal(new[] { "610" }, PresentationFileTests.Texts(presentation));
                // After a new logon on the same connection string, the next refresh shows no
                // message and picks up 630.
                api.SilentConnect(Finance, "admin", "sample-admin");
                Assert.Empty(Messages(() => Click(connect, "RefreshDefaultButton")));
                Assert.Equal(new[] { "630" }, PresentationFileTests.Texts(presentation));
            });
        }

        // After a macro's time-out the connection stays, with its model: InsertData lists it and the insert is refused
        // as not open.
        [Fact]
        public void AfterAMacrosTimeOutAWordInsertListsTheModelAndIsRefusedAsNotOpen()
        {
            var word = new Microsoft.Office.Interop.Word.Application();
            WordPowerPointTokenTests.InOffice(_addIn, word, (connect, api) =>
            {
                var document = RentFieldAsTimeOut(word, connect, api);
                Thread.Sleep(2500);
                // A call to the automation API, as a macro would make, is expected to throw once
                // the session has expired.
                Assert.ThrowsAny<System.Exception>(() => api.RefreshActiveSheet());

                // Even after that failure the insert is refused as not open, and the document
                // keeps only its first field.
                var shown = Messages(() => PresentationFileTests.InsertData(connect, "Salaries"));

                Assert.Equal(new[] { "The connection local - SAMPLE - Finance is not open." }, shown);
                Assert.Equal(new[] { "70" }, document.Fields.Cast<Microsoft.Office.Interop.Word.Field>().Select(f => f.Result.Text));
            });
        }
    }
}
