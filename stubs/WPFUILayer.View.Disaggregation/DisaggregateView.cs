// Stand-in for WPFUILayer.View.Disaggregation.DisaggregateView, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.View.Disaggregation
{
    public partial class DisaggregateView
    {
        public DisaggregateView() {  }
        public void Initialize(global::FPMXLClient.XLServices.Status.DisaggregateViewModel viewModel) { }
        public void ShowDialog(object arg0, bool arg1) { }
    }
}
