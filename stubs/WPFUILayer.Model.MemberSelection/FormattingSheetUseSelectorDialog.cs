// Stand-in for WPFUILayer.Model.MemberSelection.FormattingSheetUseSelectorDialog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.Model.MemberSelection
{
    public partial class FormattingSheetUseSelectorDialog : System.Windows.Forms.Form
    {
        public FormattingSheetUseSelectorDialog(string txtFormula) {  }
        public dynamic UseLine { get; set; }
    }
}
