// Stand-in for FPMXLClient.RibbonUtilies.Actions.Office.VisibilityOptions, part of a library of the product that the repository does not hold:
// a dialog that src/ shows through UIHelper.ShowDialog inside a using block, so a WinForms form.
using System;

namespace FPMXLClient.RibbonUtilies.Actions.Office
{
    public partial class VisibilityOptions : System.Windows.Forms.Form
    {
    }
}
