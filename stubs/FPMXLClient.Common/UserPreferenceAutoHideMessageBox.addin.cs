// Stand-in for FPMXLClient.Common.UserPreferenceAutoHideMessageBox, part of a library of the product that the repository does not hold:
// a dialog that src/ shows through UIHelper.ShowDialog inside a using block, so a WinForms form.
using System;

namespace FPMXLClient.Common
{
    public partial class UserPreferenceAutoHideMessageBox : System.Windows.Forms.Form
    {
    }
}
