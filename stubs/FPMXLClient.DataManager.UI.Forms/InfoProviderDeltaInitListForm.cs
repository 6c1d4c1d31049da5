// Stand-in for FPMXLClient.DataManager.UI.Forms.InfoProviderDeltaInitListForm, part of a library of the product that the repository does not hold.
// The delta initializations of the InfoProviders in a list (the local server holds none, so it is empty); the list
// can be changed only when CanOrganize is set.
using System.Windows.Forms;

namespace FPMXLClient.DataManager.UI.Forms
{
    public partial class InfoProviderDeltaInitListForm : global::FPMXLClient.UILayer.Forms.BaseFormOkCancel
    {
        private readonly ListBox _deltaInits = new ListBox { Dock = DockStyle.Fill };

        public InfoProviderDeltaInitListForm(bool arg0, bool arg1)
        {
            Text = "Delta Initialization";
            panelMain.Controls.Add(_deltaInits);
        }

        public bool CanOrganize { get => _deltaInits.Enabled; set => _deltaInits.Enabled = value; }
    }
}
