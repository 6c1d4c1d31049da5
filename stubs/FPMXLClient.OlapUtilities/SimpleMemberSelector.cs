// Stand-in for FPMXLClient.OlapUtilities.SimpleMemberSelector, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities
{
    public partial class SimpleMemberSelector : System.Windows.Forms.Form
    {
        public SimpleMemberSelector() {  }
        public dynamic DisplayPropertiesByDimension { get; set; }
        public void Init(object sourceItem, object memberSelected) { }
        public void Init(object cartesianList, object listMembers, object application) { }
        public dynamic MemberCaptionCustomizationInfo { get; set; }
        public object SelectedElementInTreeView { get; set; }
    }
}
