// Stand-in for FPMXLClient.UILayer.Forms.FlashMovieManagerDialog, part of a library of the product that the repository does not hold.
// The flash movies of the sheet in a list: none is ever inserted here (see FPMXLClient.Office/Flash.cs), so it is empty.
using System.Windows.Forms;

namespace FPMXLClient.UILayer.Forms
{
    public partial class FlashMovieManagerDialog : BaseFormOkCancel
    {
        public FlashMovieManagerDialog(global::FPMXLClient.Office.IOfficeConnectionContainer itf_curContainer)
        {
            Text = "Flash Movies - " + itf_curContainer?.GetName();
            panelMain.Controls.Add(new ListBox { Dock = DockStyle.Fill });
        }
    }
}
