// Stand-in for ActiproSoftware.SyntaxEditor.Document, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace ActiproSoftware.SyntaxEditor
{
    public partial class Document
    {
        public dynamic Outlining { get; set; }
    }
}
