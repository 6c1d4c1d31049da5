// Stand-in for FPMXLClient.UILayer.UI.Forms.CurrentView.ContextMemberDisplayPropertySelectionForm, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.UI.Forms.CurrentView
{
    public partial class ContextMemberDisplayPropertySelectionForm : System.Windows.Forms.Form
    {
        public ContextMemberDisplayPropertySelectionForm() {  }
        public void Initialize(object activeApplication) { }
        public dynamic SelectedDimension { get; set; }
        public string SelectedFavorite { get; set; }
        public dynamic SelectedProperty { get; set; }
        public void SetSelection(object app, object dimension, object property, string favoriteName) { }
    }
}
