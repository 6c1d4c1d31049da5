// Stand-in for FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewComboBox, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities.CurrentViewUtilities
{
    public partial class CurrentViewComboBox : System.Windows.Forms.ComboBox
    {
        public CurrentViewComboBox() {  }
        public CurrentViewComboBox(global::FPMXLClient.OlapUtilities.OlapApplication activeApplication) {  }
        public dynamic Application { get; set; }
        public event System.EventHandler AutoResizeCompleted;
        public dynamic AutoSizeMode { get; set; }
        public global::FPMXLClient.Office.CurrentViewDimensionPreferences DimensionPreferences { get; set; }
        public void Init(object dimensionPreferences, object showDimensionColor, object showDimensionName, bool arg3) { }
        public int ParentWidth { get; set; }
        public void RemoveToolTip() { }
        public dynamic SelectedMember { get; set; }
        public event System.EventHandler SelectedMemberChanged;
        public void SelectMember(object favoriteMember) { }
        public void UpdateDropDownMode() { }
    }
}
