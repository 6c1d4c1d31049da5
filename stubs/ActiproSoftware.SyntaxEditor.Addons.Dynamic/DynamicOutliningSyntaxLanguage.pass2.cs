// Stand-in for ActiproSoftware.SyntaxEditor.Addons.Dynamic.DynamicOutliningSyntaxLanguage, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace ActiproSoftware.SyntaxEditor.Addons.Dynamic
{
    public partial class DynamicOutliningSyntaxLanguage
    {
        public dynamic LexicalStates { get; set; }
    }
}
