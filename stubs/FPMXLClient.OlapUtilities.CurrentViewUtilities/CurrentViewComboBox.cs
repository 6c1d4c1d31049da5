// Stand-in for FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewComboBox, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities.CurrentViewUtilities
{
    public partial class CurrentViewComboBox
    {
        public CurrentViewComboBox() {  }
        public CurrentViewComboBox(global::FPMXLClient.OlapUtilities.OlapApplication activeApplication) {  }
        public dynamic Application { get; set; }
        public event System.EventHandler AutoResizeCompleted;
        public dynamic AutoSizeMode { get; set; }
        public dynamic DimensionPreferences { get; set; }
        public void Dispose() { }
        public System.Type GetType() => default;
        public void Init(object dimensionPreferences, object showDimensionColor, object showDimensionName, bool arg3) { }
        public void Invalidate() { }
        public dynamic Items { get; set; }
        public System.Windows.Forms.Padding Margin { get; set; }
        public int ParentWidth { get; set; }
        public void RemoveToolTip() { }
        public dynamic SelectedMember { get; set; }
        public event System.EventHandler SelectedMemberChanged;
        public int SelectionLength { get; set; }
        public void SelectMember(object favoriteMember) { }
        public int TabIndex { get; set; }
        public void UpdateDropDownMode() { }
    }
}
