// Stand-in for WPFUILayer.ViewModel.EPMViewModelBase, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.ViewModel
{
    public partial class EPMViewModelBase : GalaSoft.MvvmLight.ViewModelBase
    {
        public EPMViewModelBase() {  }
        public virtual void RegisterEvents() { }
        public virtual void UnregisterEvents() { }
    }
}
