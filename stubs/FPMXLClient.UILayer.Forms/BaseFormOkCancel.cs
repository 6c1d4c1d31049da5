// Stand-in for FPMXLClient.UILayer.Forms.BaseFormOkCancel, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Forms
{
    public partial class BaseFormOkCancel
    {
        public BaseFormOkCancel() {  }
        public virtual void ButtonCancel_Click(object sender, System.EventArgs e) { }
        public virtual void ButtonOk_Click(object sender, System.EventArgs e) { }
        public virtual void Dispose(bool disposing) { }
        public virtual void OnClosed(System.EventArgs e) { }
        public virtual void OnClosing(System.ComponentModel.CancelEventArgs e) { }
        public virtual void OnLoad(System.EventArgs e) { }
        public virtual void OnShown(System.EventArgs e) { }
    }
}
