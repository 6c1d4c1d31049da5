// Stand-in for FPMXLClient.Common.EPMWordDoc, part of a library of the product that the repository does not hold.
// This part puts a token into the Word document as a field at its selection: the token is the field's code, the text its result.
namespace FPMXLClient.Common
{
    public partial class EPMWordDoc
    {
        protected override void PutToken(string code, string text)
        {
            if (_doc == null)
                return;
            var at = _doc.Selection;
            _doc.Fields.Items.Add(new global::Microsoft.Office.Interop.Word.Field
            {
                Code = new global::Microsoft.Office.Interop.Word.Range(_doc, at.Start, at.End) { Text = code },
                Result = new global::Microsoft.Office.Interop.Word.Range(_doc, at.Start, at.End) { Text = text },
            });
        }
    }
}
