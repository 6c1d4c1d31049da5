// Stand-in for FPMXLClient.UILayer.Ribbon.MultiLineAutoHideMessageBox, part of a library of the product that the repository does not hold:
// a dialog that src/ shows through UIHelper.ShowDialog inside a using block, so a WinForms form.
using System;

namespace FPMXLClient.UILayer.Ribbon
{
    public partial class MultiLineAutoHideMessageBox : System.Windows.Forms.Form
    {
    }
}
