// Stand-in for FPMXLClient.Common.FilteringRetainMembersDialog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class FilteringRetainMembersDialog : System.Windows.Forms.Form
    {
        public FilteringRetainMembersDialog(global::FPMXLClient.OlapUtilities.IOlapApplication application, object retainMembers) {  }
        public System.Collections.Generic.Dictionary<global::FPMXLClient.OlapUtilities.Dimension, global::FPMXLClient.OlapUtilities.Property> DisplayPropertyByDimensions { get; set; }
        public string KeyDate { get; set; }
        public global::FPMXLClient.Connection.MemberCaptionCustomizationInfo MemberCaptionCustomizationInfo { get; set; }
        public dynamic MemberSelection { get; set; }
    }
}
