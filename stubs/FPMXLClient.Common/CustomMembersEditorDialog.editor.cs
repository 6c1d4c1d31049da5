// Stand-in for FPMXLClient.Common.CustomMembersEditorDialog, part of a library of the product that the repository does not hold:
// the editor of a custom member in plain WinForms: its hierarchy (one of the application's; fixed when a member is edited),
// name, description and MDX expression, and whether it is enabled. OK hands back the member in CustomMember (its ID is
// [dimension].[hierarchy].[name]); a member without a name, hierarchy or expression is refused.
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.DataManager.UI.Classes;
using FPMXLClient.OlapUtilities;

namespace FPMXLClient.Common
{
    public partial class CustomMembersEditorDialog
    {
        private readonly ComboBox _hierarchy = new ComboBox { Name = "Hierarchy", DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "ID", Dock = DockStyle.Fill };
        private readonly TextBox _name = new TextBox { Name = "MemberName", Dock = DockStyle.Fill };
        private readonly TextBox _caption = new TextBox { Name = "Description", Dock = DockStyle.Fill };
        private readonly TextBox _expression = new TextBox { Name = "Expression", Dock = DockStyle.Fill };
        private readonly CheckBox _enabled = new CheckBox { Name = "Enabled", Text = "Enabled", Checked = true };

        private void Build(OlapApplication application, CustomMember member, bool editing)
        {
            var fields = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
            foreach (var field in new (string, Control)[] { ("Hierarchy", _hierarchy), ("Name", _name), ("Description", _caption), ("Expression", _expression), ("", _enabled) })
                fields.Controls.AddRange(new Control[] { new Label { Text = field.Item1, AutoSize = true }, field.Item2 });
            PlainDialog.Build(this, editing ? "Edit custom member" : "New custom member", new Control[] { fields }, PlainDialog.Button("OK", DialogResult.OK), PlainDialog.Button("Cancel", DialogResult.Cancel));
            _hierarchy.Items.AddRange((application?.GetAllHierarchyInfo() ?? new System.Collections.Generic.List<Hierarchy>()).ToArray<object>());
            if (member == null)
                return;
            _hierarchy.SelectedItem = member.Hierarchy as Hierarchy;
            _hierarchy.Enabled = !editing;
            _name.Text = member.Name as string;
            _caption.Text = member.Caption;
            _expression.Text = member.Expression;
            _enabled.Checked = member.IsEnabled;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            var hierarchy = _hierarchy.SelectedItem as Hierarchy;
            if (DialogResult == DialogResult.OK && (hierarchy == null || string.IsNullOrWhiteSpace(_name.Text) || string.IsNullOrWhiteSpace(_expression.Text)))
            {
                MessageBoxControler.Show(this, "A custom member needs a hierarchy, a name and an expression.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
                DialogResult = DialogResult.None;
            }
            else if (DialogResult == DialogResult.OK)
                CustomMember = new CustomMember(_name.Text.Trim(), string.IsNullOrWhiteSpace(_caption.Text) ? _name.Text.Trim() : _caption.Text.Trim(), _expression.Text.Trim())
                {
                    ID = "[" + hierarchy.Parent?.ID + "].[" + hierarchy.Code + "].[" + _name.Text.Trim() + "]",
                    Hierarchy = hierarchy,
                    Parent = hierarchy,
                    Dimension = hierarchy.Parent,
                    IsEnabled = _enabled.Checked,
                };
            base.OnFormClosing(e);
        }
    }
}
