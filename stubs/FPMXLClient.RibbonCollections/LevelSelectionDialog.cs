// Stand-in for FPMXLClient.RibbonCollections.LevelSelectionDialog, part of a library of the product that the repository does not hold.
// The user's custom expand preferences: how many levels of descendants the "member and descendants (levels)" expansion
// shows below the member; OK keeps the number in the preferences and saves them.
using System;
using System.Windows.Forms;

namespace FPMXLClient.RibbonCollections
{
    public partial class LevelSelectionDialog : global::FPMXLClient.UILayer.Forms.BaseFormOkCancel
    {
        private readonly global::FPMXLClient.DataManager.Core.CustomExpandPreferences _preferences;
        private readonly NumericUpDown _levels = new NumericUpDown { Name = "Levels", Minimum = 1, Maximum = 99, Dock = DockStyle.Top };

        public LevelSelectionDialog(global::FPMXLClient.DataManager.Core.CustomExpandPreferences ui)
        {
            Text = "Member and Descendants Levels";
            _preferences = ui;
            _levels.Value = Math.Min(ui.Levels, _levels.Maximum);
            panelMain.Controls.Add(_levels);
            panelMain.Controls.Add(new Label { Text = "Levels below the member", Dock = DockStyle.Top });
        }

        protected override void ButtonOk_Click(object sender, EventArgs e)
        {
            _preferences.Levels = (int)_levels.Value;
            global::FPMXLClient.Persistence.UserPreferenceHelperBase.Save();
            base.ButtonOk_Click(sender, e);
        }
    }
}
