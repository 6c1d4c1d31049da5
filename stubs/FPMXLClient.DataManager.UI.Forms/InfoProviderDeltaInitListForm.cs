// Stand-in for FPMXLClient.DataManager.UI.Forms.InfoProviderDeltaInitListForm, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.DataManager.UI.Forms
{
    public partial class InfoProviderDeltaInitListForm : System.Windows.Forms.Form
    {
        public InfoProviderDeltaInitListForm(bool arg0, bool arg1) {  }
        public bool CanOrganize { get; set; }
    }
}
