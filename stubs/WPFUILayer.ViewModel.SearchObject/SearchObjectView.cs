// Stand-in for WPFUILayer.ViewModel.SearchObject.SearchObjectView, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.ViewModel.SearchObject
{
    public partial class SearchObjectView
    {
        public SearchObjectView() {  }
        public void Initialize(global::WPFUILayer.View.SearchObject.SearchObjectViewModel viewModel) { }
        public void ShowDialog(bool arg0) { }
    }
}
