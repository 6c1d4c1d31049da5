// Stand-in for FPMXLClient.XLServices.Status.DisaggregateViewModel, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.XLServices.Status
{
    public partial class DisaggregateViewModel
    {
        public DisaggregateViewModel() {  }
        public System.Windows.Forms.DialogResult DialogResult { get; set; }
        public void Initialize(global::FPMXLClient.UILayer.Observers.BPC10Disaggregation disaggregation, object activeApplication, object disaggregationInfo) { }
        public System.Func<global::FPMXLClient.OlapUtilities.IOlapApplication, global::FPMXLClient.OlapUtilities.Dimension, global::FPMXLClient.OlapUtilities.Member> ShowLittleVolumeMemberSelector { get; set; }
    }
}
