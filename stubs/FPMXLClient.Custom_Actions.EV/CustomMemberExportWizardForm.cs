// Stand-in for FPMXLClient.Custom_Actions.EV.CustomMemberExportWizardForm, part of a library of the product that the repository does not hold.
// The custom members that can be exported, in a list: the connection layer here holds none, so the list is empty.
using System.Windows.Forms;

namespace FPMXLClient.Custom_Actions.EV
{
    public partial class CustomMemberExportWizardForm : global::FPMXLClient.UILayer.Forms.BaseFormOkCancel
    {
        public CustomMemberExportWizardForm()
        {
            Text = "Export Custom Members";
            panelMain.Controls.Add(new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true });
        }
    }
}
