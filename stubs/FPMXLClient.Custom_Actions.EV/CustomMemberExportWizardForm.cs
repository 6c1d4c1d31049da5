// Stand-in for FPMXLClient.Custom_Actions.EV.CustomMemberExportWizardForm, part of a library of the product that the repository does not hold.
// The custom members of every sheet on each of its active connections, in a checked list (all checked at first), and the
// file to write (typed, or chosen with Browse). OK writes the checked members with their sources to that file
// (CustomMemberFile, the one the import wizard loads); with no file or no member checked it stays open.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.OlapUtilities;
using FPMXLClient.UILayer.CustomMembers;

namespace FPMXLClient.Custom_Actions.EV
{
    public partial class CustomMemberExportWizardForm : global::FPMXLClient.UILayer.Forms.BaseFormOkCancel
    {
        private readonly CheckedListBox _members = new CheckedListBox { Name = "CustomMembers", Dock = DockStyle.Fill, CheckOnClick = true };
        private readonly TextBox _fileName = new TextBox { Name = "FileName", Dock = DockStyle.Fill };
        private readonly Button _browse = new Button { Name = "Browse", Text = "Browse...", Dock = DockStyle.Right };
        private readonly SaveFileDialog _saveFileDialog = new SaveFileDialog { Filter = "Custom members (*.xml)|*.xml|All files (*.*)|*.*", DefaultExt = "xml" };

        // A checked-list item: the member and where it comes from.
        private sealed class Item
        {
            public CustomMember Member;
            public CustomMemberFileSource Source;
            public override string ToString() => Member.Caption + " (" + Source.WorksheetFullPath + ", " + Source.Connection + ")";
        }

        public CustomMemberExportWizardForm()
        {
            Text = "Export Custom Members";
            var file = new Panel { Dock = DockStyle.Bottom, Height = 24 };
            file.Controls.Add(_fileName);
            file.Controls.Add(_browse);
            file.Controls.Add(new Label { Text = "File:", Dock = DockStyle.Left, Width = 40 });
            panelMain.Controls.Add(_members);
            panelMain.Controls.Add(file);
            _browse.Click += (sender, e) =>
            {
                if (_saveFileDialog.ShowDialog(this) == DialogResult.OK)
                    _fileName.Text = _saveFileDialog.FileName;
            };
            FillList();
        }

        private void FillList()
        {
            var officeApplication = global::FPMXLClient.Office.OfficeApplicationManager.OfficeApplication;
            if (officeApplication == null)
                return;
            foreach (var pair in officeApplication.GetConnectionAndContainerNames(global::FPMXLClient.Connection.ConnectionState.ACTIVE, true, true, true))
            {
                var application = global::FPMXLClient.Connection.ConnectionManager.GetConnection(pair.Key)?.GetActiveApplication() as OlapApplication;
                if (application == null)
                    continue;
                foreach (var container in pair.Value)
                {
                    var source = new CustomMemberFileSource { Connection = pair.Key.ToString(), WorksheetFullPath = container.GetDisplayName() };
                    foreach (var member in application.GetAllCustomMembers(container))
                        _members.Items.Add(new Item { Member = member, Source = source }, true);
                }
            }
        }

        protected override void ButtonOk_Click(object sender, System.EventArgs e)
        {
            var items = _members.CheckedItems.Cast<Item>().ToList();
            if (items.Count == 0 || string.IsNullOrWhiteSpace(_fileName.Text))
                return;
            var file = new CustomMemberFile();
            foreach (var source in items.Select(i => i.Source).Distinct())
            {
                source.Key = file.Sources.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);
                file.Sources.Add(source);
            }
            foreach (var item in items)
            {
                var hierarchy = item.Member.Hierarchy as Hierarchy;
                file.Members.Add(new CustomMemberFileEntry
                {
                    SourceConnectionInfoKey = item.Source.Key,
                    Dimension = hierarchy?.Parent?.ID as string,
                    Hierarchy = hierarchy?.Code as string,
                    ID = item.Member.ID,
                    Name = item.Member.Name as string,
                    Caption = item.Member.Caption,
                    IsEnabled = item.Member.IsEnabled,
                    Expression = item.Member.Expression,
                });
            }
            file.Write(_fileName.Text.Trim());
            base.ButtonOk_Click(sender, e);
        }
    }
}
