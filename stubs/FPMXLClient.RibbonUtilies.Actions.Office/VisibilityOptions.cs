// Stand-in for FPMXLClient.RibbonUtilies.Actions.Office.VisibilityOptions, part of a library of the product that the repository does not hold.
// The command visibility by group: one check box per Visibility* user preference (checked: the group is shown). OK sets
// and saves the preferences; src/ then applies them to the ribbon.
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FPMXLClient.Persistence;

namespace FPMXLClient.RibbonUtilies.Actions.Office
{
    public partial class VisibilityOptions : global::FPMXLClient.UILayer.Forms.BaseFormOkCancel
    {
        private static readonly PropertyInfo[] Groups = typeof(UserPreferenceHelperBase).GetProperties(BindingFlags.Public | BindingFlags.Static)
            .Where(p => p.PropertyType == typeof(bool) && p.Name.StartsWith("Visibility", StringComparison.Ordinal)).ToArray();

        private readonly CheckedListBox _groups = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

        public VisibilityOptions()
        {
            Text = "Command Display Options";
            foreach (PropertyInfo group in Groups)
                _groups.Items.Add(group.Name.Substring("Visibility".Length), (bool)group.GetValue(null));
            panelMain.Controls.Add(_groups);
        }

        protected override void ButtonOk_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < Groups.Length; i++)
                Groups[i].SetValue(null, _groups.GetItemChecked(i));
            UserPreferenceHelperBase.Save(false);
            base.ButtonOk_Click(sender, e);
        }
    }
}
