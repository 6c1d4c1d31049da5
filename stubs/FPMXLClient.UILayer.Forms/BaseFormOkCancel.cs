// Stand-in for FPMXLClient.UILayer.Forms.BaseFormOkCancel, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Forms
{
    public partial class BaseFormOkCancel : System.Windows.Forms.Form
    {
        public BaseFormOkCancel() {  }
        protected virtual void ButtonOk_Click(object sender, System.EventArgs e) { }
        protected virtual void ButtonCancel_Click(object sender, System.EventArgs e) { }
    }
}
