// Stand-in for FPMXLClient.UILayer.Controls.LocalMembersUserControl, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Controls
{
    public partial class LocalMembersUserControl : System.Windows.Forms.UserControl
    {
        public LocalMembersUserControl() {  }
        public void Clean() { }
        public System.Collections.Generic.Dictionary<global::FPMXLClient.OlapUtilities.Dimension, global::FPMXLClient.OlapUtilities.Property> DisplayPropertiesByDimension { get; set; }
        public void Init(global::FPMXLClient.OlapUtilities.IOlapApplication application, global::FPMXLClient.ReportManagement.IDynamicReport _report) { }
        public string KeyDate { get; set; }
        public System.Collections.Generic.List<global::FPMXLClient.Common.LocalMember> LocalMembers { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.Common.LocalMember>();
        public event System.EventHandler LocalMembersChanged;
        public global::FPMXLClient.Connection.MemberCaptionCustomizationInfo MemberCaptionCustomizationInfo { get; set; }
        public dynamic PriorityToRows { get; set; }
        public void SaveSelectedMember(object arg0, object arg1) { }
    }
}
