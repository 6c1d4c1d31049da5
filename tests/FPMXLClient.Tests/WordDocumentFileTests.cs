/*
 * Moves a Word document through a file between two Word instances. The first inserts two data
 * fields, sets the refresh-on-open option and saves. The server's salaries value is then changed
 * to 777. The second Word opens the file and reads each field's result and code. Whatever happens,
 * the file is deleted and the server value put back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FPMXLClient.Connection;
using Microsoft.Office.Core;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace FPMXLClient.Tests
{
    // What a saved Word document keeps: its fields with its variables (its options among them), so that
    // another Word opens it with them and the refresh at its open that its options ask for has fields to refresh.
    [Collection("AddIn")]
    public class WordDocumentFileTests
    {
        private readonly AddInFixture _addIn;

        public WordDocumentFileTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        [Fact]
        public void ADocumentSavedWithTwoFieldsOpensInAnotherWordWithThemRefreshedAtItsOpen()
        {
            // A GUID keeps the file name unique in the shared temp folder; it is an object because
            // SaveAs and Open take it by ref.
            object missing = Missing.Value, file = Path.Combine(Path.GetTempPath(), "h58w-" + Guid.NewGuid().ToString("N") + ".docx");
            var first = new Word.Application();
            WordPowerPointTokenTests.InOffice(_addIn, first, (connect, api) =>
            {
                first.Documents.Add(ref missing, ref missing, ref missing, ref missing);
                foreach (var account in new[] { "Salaries", "Rent" })
                    using (DialogPlay.In("Insert", form => DialogPlay.Find<ComboBox>(form, "Account").SelectedItem = account, "OK"))
                        connect.RibbonOnAction(new RibbonControl("InsertData"));
                DocumentOptionsFileTests.FileOption(connect, "WordOptionsButton", "RefreshOnOpen", true);
                first.ActiveDocument.SaveAs(ref file);
            });
            var members = new Dictionary<string, string> { { "Account", "SALARIES" }, { "Entity", "US" }, { "Time", "2024.Q1" }, { "Category", "ACTUAL" } };
            // Kept so the finally can restore the shared sample server for the tests that follow.
            var kept = LocalServer.Instance.GetValue("SAMPLE", "Finance", members);
            // Changed only after the save, so the reopened document can show 777 only through the
            // refresh run at its open; Rent is left at its 100.
            LocalServer.Instance.SetValue("SAMPLE", "Finance", members, 777);
            var second = new Word.Application();
            var shown = new List<string>();
            try
            {
                WordPowerPointTokenTests.InOffice(_addIn, second, (connect, api) => shown.AddRange(second.Documents.Open(ref file, ref missing, ref missing,
                    ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing,
                    ref missing, ref missing, ref missing).Fields.Cast<Word.Field>().Select(f => f.Result.Text + " " + f.Code.Text)));
            }
            finally
            {
                File.Delete((string)file);
                LocalServer.Instance.SetValue("SAMPLE", "Finance", members, kept);
            }
            // Each string is result, a space, then code, cut after its first semicolon; e.g. "777
            // <[Account].[PARENTH1].[SALARIES];" keeps only the value and the account part of the
            // code.
            Assert.Equal(new[] { "777 <[Account].[PARENTH1].[SALARIES];", "100 <[Account].[PARENTH1].[RENT];" }, shown.Select(s => s.Substring(0, s.IndexOf(';') + 1)));
        }
    }
}
