// Stand-in for FPMXLClient.Common.InserteableMembersFiltering, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class InserteableMembersFiltering : System.Windows.Forms.UserControl
    {
        public InserteableMembersFiltering() {  }
        public System.Collections.Generic.Dictionary<global::FPMXLClient.OlapUtilities.Dimension, global::FPMXLClient.OlapUtilities.Property> DisplayPropertiesByDimension { get; set; }
        public void Init(object arg0, global::FPMXLClient.OlapUtilities.IOlapApplication application, global::FPMXLClient.ReportManagement.ReportOptions reportOptions, global::FPMXLClient.OlapUtilities.InserteableMembersFilteringInfo memberFilter, object insertableMembersfiltering_lblFilter_Text_InsertMember, object arg5) { }
        public global::FPMXLClient.OlapUtilities.InserteableMembersFilteringInfo InserteableMembers { get; set; }
        public string KeyDate { get; set; }
        public global::FPMXLClient.Connection.MemberCaptionCustomizationInfo MemberCaptionCustomizationInfo { get; set; }
    }
}
