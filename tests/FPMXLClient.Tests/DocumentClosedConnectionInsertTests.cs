using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace FPMXLClient.Tests
{
    // InsertData into a Word document whose connection (Finance, taken at its first insert) was closed while
    // another (Headcount) is open goes on with the active connection, as InsertData's check of an active connection implies
    // (it ended in a binder error on the closed one); the field already there keeps its text.
    [Collection("AddIn")]
    public class DocumentClosedConnectionInsertTests
    {
        private const string Headcount = "Class=BPC10MS;AppSetName=SAMPLE;Application=Headcount;ServerUrl=local";
        private readonly AddInFixture _addIn;

        public DocumentClosedConnectionInsertTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        [Fact]
        public void InsertDataIntoADocumentWhoseConnectionClosedGoesOnWithTheActiveOne()
        {
            object missing = Missing.Value;
            var word = new Word.Application();
            WordPowerPointTokenTests.InOffice(_addIn, word, (connect, api) =>
            {
                var document = word.Documents.Add(ref missing, ref missing, ref missing, ref missing);
                PresentationFileTests.SetBudget("RENT", 70);
                PresentationFileTests.InsertData(connect, "Rent");
                api.SilentConnect(Headcount, "admin", "sample-admin");
                api.CloseConnection(DialogPlay.Finance);
                var shown = new List<string>();
                try
                {
                    using (DialogPlay.In("Insert", form => DialogPlay.Find<ComboBox>(form, "Entity").SelectedItem = "France", "OK"))
                        SubmitDataTests.Answering(() => connect.RibbonOnAction(new RibbonControl("InsertData")), form =>
                        {
                            if (form.GetType().Name != "MessageBoxForm")
                                return DialogResult.None;
                            shown.Add(DialogPlay.MessageText(form));
                            return DialogResult.OK;
                        });
                }
                finally
                {
                    api.CloseConnection(Headcount);
                }

                Assert.Empty(shown);
                Assert.Equal(new[] { "70", "17" }, document.Fields.Cast<Word.Field>().Select(f => f.Result.Text));
            });
        }
    }
}
