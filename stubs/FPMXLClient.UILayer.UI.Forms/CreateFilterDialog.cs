// Stand-in for FPMXLClient.UILayer.UI.Forms.CreateFilterDialog, part of a library of the product that the repository does not hold:
// the making or editing of a filter of members, in plain WinForms: its name, a hierarchy of the model (those of the
// dimensions not excluded) and the members it keeps of each, checked in a list. It shows the name and filter it is given;
// OK hands back the name and a filter of the members checked.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.DataManager.UI.Classes;
using FPMXLClient.OlapUtilities;

namespace FPMXLClient.UILayer.UI.Forms
{
    public partial class CreateFilterDialog : System.Windows.Forms.Form
    {
        private readonly TextBox _name = new TextBox { Name = "FilterName", Dock = DockStyle.Top };
        private readonly ComboBox _hierarchy = new ComboBox { Name = "Hierarchy", Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly CheckedListBox _members = new CheckedListBox { Name = "Members", Dock = DockStyle.Fill, CheckOnClick = true };
        private readonly Dictionary<Hierarchy, HashSet<Member>> _checked = new Dictionary<Hierarchy, HashSet<Member>>();
        private List<Hierarchy> _hierarchies = new List<Hierarchy>();
        private bool _filling;

        public CreateFilterDialog()
        {
            PlainDialog.Build(this, "Filter", new Control[]
                {
                    _members, _hierarchy, new Label { Text = "Hierarchy", Dock = DockStyle.Top }, _name, new Label { Text = "Name", Dock = DockStyle.Top },
                },
                PlainDialog.Button("OK", DialogResult.OK), PlainDialog.Button("Cancel", DialogResult.Cancel));
            _hierarchy.SelectedIndexChanged += (sender, e) => ShowMembers();
            _members.ItemCheck += (sender, e) =>
            {
                if (_filling || Selected == null)
                    return;
                var member = Selected.Members[e.Index];
                if (e.NewValue == CheckState.Checked)
                    Checked(Selected).Add(member);
                else
                    Checked(Selected).Remove(member);
            };
        }

        public InserteableMembersFilteringInfo Filter { get; set; }
        public string FilterName { get; set; }

        private Hierarchy Selected => _hierarchy.SelectedIndex < 0 ? null : _hierarchies[_hierarchy.SelectedIndex];

        private HashSet<Member> Checked(Hierarchy hierarchy) => _checked.TryGetValue(hierarchy, out var members) ? members : _checked[hierarchy] = new HashSet<Member>();

        // The model's hierarchies, but those of the dimensions excluded, with the name and members of the filter given (if any).
        public void Init(object app, object arg1, System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Dimension> dimensionsToExcludeFromList)
        {
            _hierarchies = ((app as OlapApplication)?.GetDimensionList() ?? new List<Dimension>())
                .Where(d => dimensionsToExcludeFromList == null || !dimensionsToExcludeFromList.Contains(d)).SelectMany(d => d.Hierarchies).ToList();
            _name.Text = FilterName ?? string.Empty;
            foreach (var pair in Filter?.HierarchyToCellInfos ?? new List<dynamic>())
                foreach (global::FPMXLClient.ReportManagement.CellInfo cell in pair.Value)
                    Checked((Hierarchy)pair.Key).Add(cell.GetMemberInfo());
            _hierarchy.Items.AddRange(_hierarchies.Select(h => (object)h.ID).ToArray());
            if (_hierarchies.Count > 0)
                _hierarchy.SelectedIndex = System.Math.Max(0, _hierarchies.FindIndex(h => _checked.ContainsKey(h)));
        }

        private void ShowMembers()
        {
            _filling = true;
            _members.Items.Clear();
            foreach (var member in Selected.Members)
                _members.Items.Add(member.Code, Checked(Selected).Contains(member));
            _filling = false;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                FilterName = _name.Text;
                Filter = new InserteableMembersFilteringInfo();
                foreach (var hierarchy in _hierarchies.Where(_checked.ContainsKey))
                    Filter.SetMembers(hierarchy, hierarchy.Members.Where(_checked[hierarchy].Contains));
            }
            base.OnFormClosing(e);
        }
    }
}
