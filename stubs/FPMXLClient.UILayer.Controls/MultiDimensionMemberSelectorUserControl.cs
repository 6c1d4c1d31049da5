// Stand-in for FPMXLClient.UILayer.Controls.MultiDimensionMemberSelectorUserControl, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Controls
{
    public partial class MultiDimensionMemberSelectorUserControl : System.Windows.Forms.UserControl
    {
        public MultiDimensionMemberSelectorUserControl() {  }
        public void Clean() { }
        public System.Collections.Generic.Dictionary<global::FPMXLClient.OlapUtilities.Dimension, global::FPMXLClient.OlapUtilities.Property> DisplayPropertiesByDimension { get; set; }
        public void Init(global::FPMXLClient.OlapUtilities.IOlapApplication application, object arg1, bool arg2) { }
        public bool IsCvEnabled { get; set; }
        public bool IsMultiSelect { get; set; }
        public string KeyDate { get; set; }
        public dynamic MemberCaptionCustomizationInfo { get; set; }
        public dynamic SelectedMember { get; set; }
        public event System.EventHandler SelectedMemberChanged;
        public void SelectMember(object member) { }
    }
}
