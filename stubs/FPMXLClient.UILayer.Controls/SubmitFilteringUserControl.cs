// Stand-in for FPMXLClient.UILayer.Controls.SubmitFilteringUserControl, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Controls
{
    public partial class SubmitFilteringUserControl : System.Windows.Forms.UserControl
    {
        public SubmitFilteringUserControl() {  }
        public void Clean() { }
        public void Init(global::FPMXLClient.OlapUtilities.IOlapApplication application, global::FPMXLClient.Connection.ReadOnlyMembersFilteringInfo readOnlyMembersFilteringInfo, object theoDataPackagePublisher) { }
        public string KeyDate { get; set; }
        public global::FPMXLClient.Connection.MemberCaptionCustomizationInfo MemberCaptionCustomizationInfo { get; set; }
        public object Result { get; set; }
    }
}
