// Stand-in for FPMXLClient.ViewModel.TaskPane.Connections.ConnectionManagerTreeItemViewModel, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ViewModel.TaskPane.Connections
{
    public partial class ConnectionManagerTreeItemViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        public ConnectionManagerTreeItemViewModel(object token) {  }
        public ConnectionManagerTreeItemViewModel() { }
        public virtual System.Collections.Generic.List<ConnectionManagerTreeItemViewModel> AllParents { get; set; } = new System.Collections.Generic.List<ConnectionManagerTreeItemViewModel>();
        public virtual bool CanCheck { get; set; }
        public virtual dynamic Children { get; set; }
        public virtual dynamic Descendants { get; set; }
        public virtual object ImageKey { get; set; }
        public virtual bool IsChecked { get; set; }
        public virtual bool IsSelected { get; set; }
        public virtual dynamic Parent { get; set; }
        public virtual dynamic SelfAndDescendants { get; set; }
        public virtual dynamic Text { get; set; }
        public virtual void UpdateIsCheckedFromChildren() { }
        public virtual object ItemType { get; }
    }
}
