// Stand-in for FPMXLClient.Common.EPMWordDoc, part of a library of the product that the repository does not hold.
// The document's tokens are its fields (the code tells the token, the result shows its text): a refresh computes each
// again, and the field at the selection answers what the user selected.
using System;
using System.Linq;
using Word = global::Microsoft.Office.Interop.Word;

namespace FPMXLClient.Common
{
    public partial class EPMWordDoc
    {
        private readonly Word.Document _doc;
        public EPMWordDoc(Word.Document doc) { _doc = doc; }
        public override object GetOfficeDocument() => _doc;
        public override string GetName() => _doc?.Name ?? string.Empty;
        public bool IsCommentField(Word.Field field) => IsCommentToken(field?.Code.Text);
        public bool IsContextField(Word.Field field) => IsContextToken(field?.Code.Text);
        public bool IsDataField(Word.Field field) => IsDataToken(field?.Code.Text);

        // Computes each field's token again.
        public override void RefreshDocument(bool arg0, bool arg1)
        {
            foreach (Word.Field field in _doc?.Fields.Cast<Word.Field>().ToList() ?? Enumerable.Empty<Word.Field>())
            {
                string code = field.Code.Text, text = RefreshToken(ref code);
                if (text == null)
                    continue;
                field.Code.Text = code;
                _doc.Fields.SetResult(field, text);
            }
        }

        protected override string SelectedCode => SelectedField()?.Code.Text;

        protected override void ReplaceSelected(string code, string text)
        {
            var field = SelectedField();
            field.Code.Text = code;
            _doc.Fields.SetResult(field, text);
        }

        public dynamic SelectedContextForField() => TokenContext(SelectedField().Code.Text);

        // The field that holds the start of the selection (from its start character to its end character).
        public Word.Field SelectedField()
        {
            var selection = _doc?.Selection;
            return selection == null ? null : _doc.Fields.Cast<Word.Field>().FirstOrDefault(f => f.Code.Start - 1 <= selection.Start && selection.Start <= f.Result.End);
        }

        // The members of the selected data or comment field; the favourite's name (none kept: the field names its members).
        public System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member> SelectedMembersForField(out string codedMember, out global::FPMXLClient.OlapUtilities.OlapApplication app)
        {
            codedMember = null;
            return TokenMembers(SelectedField().Code.Text, out app);
        }
    }
}
