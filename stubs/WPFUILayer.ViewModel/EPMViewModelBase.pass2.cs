// Stand-in for WPFUILayer.ViewModel.EPMViewModelBase, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.ViewModel
{
    public partial class EPMViewModelBase
    {
        public bool SetProperty(object arg0, ref dynamic defaultConnections, object arg2) => default;
    }
}
