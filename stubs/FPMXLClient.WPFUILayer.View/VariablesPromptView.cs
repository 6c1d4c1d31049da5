// Stand-in for FPMXLClient.WPFUILayer.View.VariablesPromptView, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.WPFUILayer.View
{
    public partial class VariablesPromptView : global::WPFUILayer.View.Base.IView
    {
        public VariablesPromptView() {  }
        public dynamic DataContext { get; set; }
        public dynamic Height { get; set; }
        public int MinHeight { get; set; }
        public int MinWidth { get; set; }
        public System.Windows.Forms.DialogResult ShowDialog(bool arg0) => ViewModel != null ? ViewModel.DialogResult : System.Windows.Forms.DialogResult.None;
        public global::FPMXLClient.WPFUILayer.ViewModel.PromptVariables.VariablesPromptViewModel ViewModel { get; set; }
        public dynamic Width { get; set; }
    }
}
