// Stand-in for FPMXLClient.RibbonCollections.LevelSelectionDialog, part of a library of the product that the repository does not hold.
// The user's custom expand preferences (the levels of a member and its descendants) in a property grid; OK saves the
// user preferences that hold them.
using System;
using System.Windows.Forms;

namespace FPMXLClient.RibbonCollections
{
    public partial class LevelSelectionDialog : global::FPMXLClient.UILayer.Forms.BaseFormOkCancel
    {
        public LevelSelectionDialog(global::FPMXLClient.DataManager.Core.CustomExpandPreferences ui)
        {
            Text = "Member and Descendants Levels";
            panelMain.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = ui, ToolbarVisible = false });
        }

        protected override void ButtonOk_Click(object sender, EventArgs e)
        {
            global::FPMXLClient.Persistence.UserPreferenceHelperBase.Save();
            base.ButtonOk_Click(sender, e);
        }
    }
}
