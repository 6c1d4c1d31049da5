// Stand-in for WPFUILayer.View.Bapi.BapiVariablesPromptView, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.View.Bapi
{
    public partial class BapiVariablesPromptView
    {
        public BapiVariablesPromptView() {  }
        public dynamic Height { get; set; }
        public int MinHeight { get; set; }
        public int MinWidth { get; set; }
        public dynamic ShowDialog(bool arg0) => default;
        public dynamic ViewModel { get; set; }
        public dynamic Width { get; set; }
    }
}
