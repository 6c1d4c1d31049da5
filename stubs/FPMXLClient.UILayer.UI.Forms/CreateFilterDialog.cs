// Stand-in for FPMXLClient.UILayer.UI.Forms.CreateFilterDialog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.UI.Forms
{
    public partial class CreateFilterDialog : System.Windows.Forms.Form
    {
        public CreateFilterDialog() {  }
        public global::FPMXLClient.OlapUtilities.InserteableMembersFilteringInfo Filter { get; set; }
        public string FilterName { get; set; }
        public void Init(object app, object arg1, System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Dimension> dimensionsToExcludeFromList) { }
    }
}
