// Stand-in for FPMXLClient.ViewModel.EpmModalDialogViewModelBase, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ViewModel
{
    public partial class EpmModalDialogViewModelBase : GalaSoft.MvvmLight.ViewModelBase
    {
        public EpmModalDialogViewModelBase() {  }
        public virtual bool IsInitialized { get; set; }
        public virtual string PersistSizeKey { get; }
    }
}
