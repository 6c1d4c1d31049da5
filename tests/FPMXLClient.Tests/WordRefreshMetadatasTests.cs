/*
 * Runs in a Word of its own and reconnects the finance connection with a timing-out sample
 * account. After a wait, clicking RefreshMetadatas must show a timed-out message and leave the
 * connection status at 0.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace FPMXLClient.Tests
{
    // RefreshMetadatas in Word ends a session that timed out as in Excel (the user is told, the connection closed).
    [Collection("AddIn")]
    public class WordRefreshMetadatasTests
    {
        private readonly AddInFixture _addIn;

        public WordRefreshMetadatasTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        [Fact]
        public void RefreshMetadatasInWordEndsASessionThatTimedOut()
        {
            var shown = new List<string>();
            var word = new Word.Application();
            WordPowerPointTokenTests.InOffice(_addIn, word, (connect, api) =>
            {
                object missing = Type.Missing;
                word.Documents.Add(ref missing, ref missing, ref missing, ref missing);
                api.CloseConnection(DialogPlay.Finance);
                api.SilentConnect(DialogPlay.Finance, "timeout", "sample-timeout");
                // The 2.5 s wait lets this account's session expire before the refresh.
                Thread.Sleep(2500);

                SubmitDataTests.Answering(() => connect.RibbonOnAction(new RibbonControl("RefreshMetadatas")), form =>
                {
                    // Message boxes are read by their text, other forms by their title; each is
                    // answered OK so the refresh can finish.
                    shown.Add(form.GetType().Name == "MessageBoxForm" ? DialogPlay.MessageText(form) : form.Text);
                    return DialogResult.OK;
                });

                Assert.Equal(0, api.GetConnectionStatus(DialogPlay.Finance));
            });
            Assert.Contains(shown, text => text.Contains("has timed out"));
        }
    }
}
