// Stand-in for the file side of Word (Microsoft.Office.Interop.Word): writes and reads the in-memory document as a .docx
// through the Open XML SDK (DocumentFormat.OpenXml, which ClosedXML brings): its fields in the order of the document, each
// as Word writes one (begin, code, separate, result, end, in one paragraph), and its variables in its settings (w:docVars).
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Microsoft.Office.Interop.Word
{
    internal static class DocxFile
    {
        public static void Save(Document doc, string file)
        {
            using (var docx = WordprocessingDocument.Create(file, WordprocessingDocumentType.Document))
            {
                var paragraph = new W.Paragraph();
                foreach (var field in doc.Fields.Items.OrderBy(f => f.Code.Start))
                    paragraph.Append(Mark(W.FieldCharValues.Begin), new W.Run(new W.FieldCode(field.Code.Text) { Space = SpaceProcessingModeValues.Preserve }),
                        Mark(W.FieldCharValues.Separate), new W.Run(new W.Text(field.Result.Text) { Space = SpaceProcessingModeValues.Preserve }), Mark(W.FieldCharValues.End));
                var main = docx.AddMainDocumentPart();
                main.Document = new W.Document(new W.Body(paragraph));
                main.AddNewPart<DocumentSettingsPart>().Settings = new W.Settings(
                    new W.DocumentVariables(doc.Variables.Items.Select(v => new W.DocumentVariable { Name = v.Name, Val = v.Value ?? "" })));
            }
        }

        static W.Run Mark(W.FieldCharValues type) => new W.Run(new W.FieldChar { FieldCharType = type });

        // Word opens a document by its content, whatever the extension of its file; a field's code and result may be split in runs.
        public static void Load(Document doc, string file)
        {
            using (var docx = WordprocessingDocument.Open(file, false))
            {
                var main = docx.MainDocumentPart;
                foreach (var variable in main.DocumentSettingsPart?.Settings.Descendants<W.DocumentVariable>() ?? Enumerable.Empty<W.DocumentVariable>())
                    doc.Variables.Items.Add(new Variable(doc.Variables, variable.Name) { Value = variable.Val });
                int at = 0;
                string code = null, result = null;
                foreach (var part in main.Document.Body.Descendants().Where(e => e is W.FieldChar || e is W.FieldCode || e is W.Text))
                {
                    var type = (part as W.FieldChar)?.FieldCharType?.Value;
                    if (type == W.FieldCharValues.Begin) { code = ""; result = null; }
                    else if (type == W.FieldCharValues.Separate) result = "";
                    else if (type == W.FieldCharValues.End && code != null) { at = doc.Fields.Insert(doc, at, code, result ?? ""); code = null; }
                    else if (part is W.FieldCode && code != null && result == null) code += part.InnerText;
                    else if (part is W.Text && result != null) result += part.InnerText;
                }
            }
        }
    }
}
