// Stand-in for FPMXLClient.ReportManagement.Dynamic.FormattingSheetMemberPropertySelectorDialog, part of a library of the product that the repository does not hold:
// the choice of a member for the formatting sheet's member lists, in plain WinForms. It lists the dimensions of the active
// connection's model (else of the first connection open) and the members of the dimension chosen; OK hands the member chosen
// on as SelectedMember, with its dimension as SelectedDimension.
using System.Collections.Generic;
using System.Windows.Forms;
using FPMXLClient.Connection;
using FPMXLClient.DataManager.UI.Classes;

namespace FPMXLClient.ReportManagement.Dynamic
{
    public partial class FormattingSheetMemberPropertySelectorDialog : System.Windows.Forms.Form
    {
        private readonly ListBox _dimensions = PlainDialog.List("Dimensions", DockStyle.Left), _members = PlainDialog.List("Members", DockStyle.Fill);

        public FormattingSheetMemberPropertySelectorDialog()
        {
            PlainDialog.Build(this, "Select a member", new Control[] { _members, _dimensions }, PlainDialog.Button("OK", DialogResult.OK), PlainDialog.Button("Cancel", DialogResult.Cancel));
            var connection = ConnectionManager.GetActiveConnection() ?? System.Linq.Enumerable.FirstOrDefault(ConnectionManager.GetAllInitializedConnections().Values);
            var store = connection == null ? null : LocalServer.Through(connection);
            _dimensions.SelectedIndexChanged += (sender, e) => PlainDialog.Fill(_members, store.GetMembers((string)_dimensions.SelectedItem));
            PlainDialog.Fill(_dimensions, store == null ? new List<string>() : store.GetDimensions());
        }

        public string SelectedDimension { get; private set; }

        public string SelectedMember { get; private set; }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK && _members.SelectedItem is string member)
            {
                SelectedDimension = (string)_dimensions.SelectedItem;
                SelectedMember = member;
            }
            base.OnFormClosing(e);
        }
    }
}
