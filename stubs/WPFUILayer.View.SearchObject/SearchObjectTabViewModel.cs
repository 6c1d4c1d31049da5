// Stand-in for WPFUILayer.View.SearchObject.SearchObjectTabViewModel, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.View.SearchObject
{
    public partial class SearchObjectTabViewModel
    {
        public dynamic Alias { get; set; }
        public dynamic SelectedItem { get; set; }
        public object SelectedItemName { get; set; }
    }
}
