// Stand-in for FPMXLClient.UILayer.DataManagerUI.Controls.Browser.FileBrowserUserControl, part of a library of the product that the repository does not hold.
// This part gives the control its WinForms base: the catalog dialog hosts it in a WindowsFormsHost.
namespace FPMXLClient.UILayer.DataManagerUI.Controls.Browser
{
    public partial class FileBrowserUserControl : System.Windows.Forms.UserControl
    {
    }
}
