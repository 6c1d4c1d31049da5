// Stand-in for FPMXLClient.ViewModel.EpmModalDialogViewModelBase, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ViewModel
{
    public partial class EpmModalDialogViewModelBase
    {
        public EpmModalDialogViewModelBase() {  }
        public virtual bool IsInDesignMode { get; set; }
        public virtual bool IsInitialized { get; set; }
        public virtual string PersistSizeKey { get; }
        public virtual void Cleanup() { }
    }
}
