// Stand-in for WPFUILayer.View.Factories.MultiDimensionMemberSelectorDialog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.View.Factories
{
    public partial class MultiDimensionMemberSelectorDialog : System.Windows.Forms.Form
    {
        public MultiDimensionMemberSelectorDialog() {  }
        public void Init(global::FPMXLClient.OlapUtilities.OlapApplication application, object arg1, bool arg2) { }
        public global::FPMXLClient.OlapUtilities.Member SelectedMember { get; set; }
    }
}
