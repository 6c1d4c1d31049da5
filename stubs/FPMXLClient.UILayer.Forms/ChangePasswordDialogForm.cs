// Stand-in for FPMXLClient.UILayer.Forms.ChangePasswordDialogForm, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Forms
{
    public partial class ChangePasswordDialogForm : System.Windows.Forms.Form
    {
        public ChangePasswordDialogForm(object user) {  }
        public bool ButtonCancelVisible { get; set; }
        public string NewPassword { get; set; }
        public string OldPassword { get; set; }
    }
}
