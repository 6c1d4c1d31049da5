// Stand-in for ActiproSoftware.SyntaxEditor.EditorViewMouseEventArgs, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace ActiproSoftware.SyntaxEditor
{
    public partial class EditorViewMouseEventArgs
    {
        public bool Cancel { get; set; }
        public dynamic HitTestResult { get; set; }
        public dynamic ToolTipText { get; set; }
    }
}
