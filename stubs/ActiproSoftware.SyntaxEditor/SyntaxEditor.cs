// Stand-in for ActiproSoftware.SyntaxEditor.SyntaxEditor, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace ActiproSoftware.SyntaxEditor
{
    public partial class SyntaxEditor
    {
        public bool BracketHighlightingInclusive { get; set; }
        public bool BracketHighlightingVisible { get; set; }
        public dynamic Caret { get; set; }
        public dynamic Document { get; set; }
        public dynamic IntelliPrompt { get; set; }
        public dynamic ReflectionImageList { get; set; }
        public event EditorViewMouseEventHandler ViewMouseHover;
    }
}
