// Stand-in for FPMXLClient.Common.EPMWordDoc, part of a library of the product that the repository does not hold.
// This part puts a token into the Word document as a field at its selection: the token is the field's code, the text its
// result; the selection then goes after the field, as Word leaves it.
namespace FPMXLClient.Common
{
    public partial class EPMWordDoc
    {
        protected override void PutToken(string code, string text)
        {
            if (_doc == null)
                return;
            var at = _doc.Selection;
            at.Start = at.End = _doc.Fields.Insert(_doc, at.Start, code, text);
        }
    }
}
