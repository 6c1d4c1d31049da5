// Stand-in for WPFUILayer.View.SearchObject.SearchObjectViewModel, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.View.SearchObject
{
    public partial class SearchObjectViewModel
    {
        public SearchObjectViewModel(System.Collections.ObjectModel.ObservableCollection<SearchObjectTabViewModel> tabViewModels, object selectedTabIndexForPlanningObjectSearch) {  }
        public System.Windows.Forms.DialogResult DialogResult { get; set; }
        public dynamic IndexOfSelectedTab { get; set; }
        public SearchObjectTabViewModel SelectedTabViewModel { get; set; }
    }
}
