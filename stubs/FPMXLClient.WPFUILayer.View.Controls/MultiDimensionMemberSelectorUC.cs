// Stand-in for FPMXLClient.WPFUILayer.View.Controls.MultiDimensionMemberSelectorUC, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.WPFUILayer.View.Controls
{
    public partial class MultiDimensionMemberSelectorUC : System.Windows.Controls.UserControl
    {
        public MultiDimensionMemberSelectorUC(global::FPMXLClient.Connection.IConnection connection, global::WPFUILayer.ViewModel.Options.MultiDimensionMemberSelectorOptions memberSelectorOptions) {  }
        public void Close() { }
        public object SelectedMember { get; set; }
        public event System.EventHandler SelectedMemberChanged;
    }
}
