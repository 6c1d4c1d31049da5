// Stand-in for ActiproSoftware.SyntaxEditor.Document (a third-party editor control that no registry serves):
// the text that a syntax editor shows.
namespace ActiproSoftware.SyntaxEditor
{
    public partial class Document
    {
        public string Text { get; set; } = string.Empty;
    }
}
