// Stand-in for FPMXLClient.UILayer.Forms.InsertDataDialog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Forms
{
    public partial class InsertDataDialog : System.Windows.Forms.Form
    {
        public InsertDataDialog() {  }
        public InsertDataDialog(bool arg0) {  }
        public void Init(object app) { }
        public void Init(object activeApplication, object element, object selectedMembers, string selectedFavorite) { }
        public string SelectedFavorite { get; set; }
        public dynamic SelectedMembers { get; set; }
    }
}
