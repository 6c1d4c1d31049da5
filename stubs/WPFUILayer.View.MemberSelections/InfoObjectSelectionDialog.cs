// Stand-in for WPFUILayer.View.MemberSelections.InfoObjectSelectionDialog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.View.MemberSelections
{
    public partial class InfoObjectSelectionDialog : System.Windows.Forms.Form
    {
        public InfoObjectSelectionDialog() {  }
        public dynamic SelectedElement { get; set; }
    }
}
