// Stand-in for WPFUILayer.ViewModel.PlanningFunction.PlanningFunctionDetailsViewModel, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.ViewModel.PlanningFunction
{
    public partial class PlanningFunctionDetailsViewModel
    {
        public string Alias { get; set; }
        public PlanningFunctionDetailsViewModel() {  }
        public void Initialize(global::FPMXLClient.Common.ConnectionDescriptor connectionDescriptor, global::FPMXLClient.Connection.IConnection connection, global::FPMXLClient.Common.IPlanningObject planningObject) { }
        public event EventHandler<System.ComponentModel.PropertyChangedEventArgs> PropertyChanged;
    }
}
