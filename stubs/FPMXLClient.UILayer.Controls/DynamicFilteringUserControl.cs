// Stand-in for FPMXLClient.UILayer.Controls.DynamicFilteringUserControl, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Controls
{
    public partial class DynamicFilteringUserControl : System.Windows.Forms.UserControl
    {
        public DynamicFilteringUserControl() {  }
        public void Clean() { }
        public System.Collections.Generic.Dictionary<global::FPMXLClient.OlapUtilities.Dimension, global::FPMXLClient.OlapUtilities.Property> DisplayPropertiesByDimension { get; set; }
        public global::FPMXLClient.OlapUtilities.DynamicFilteringInfo DynamicFilteringInfo { get; set; }
        public void Init(object arg0, global::FPMXLClient.OlapUtilities.IOlapApplication application, global::FPMXLClient.ReportManagement.ReportOptions reportOptions, global::FPMXLClient.OlapUtilities.DynamicFilteringInfo dynFilteringInfo) { }
        public string KeyDate { get; set; }
        public global::FPMXLClient.Connection.MemberCaptionCustomizationInfo MemberCaptionCustomizationInfo { get; set; }
    }
}
