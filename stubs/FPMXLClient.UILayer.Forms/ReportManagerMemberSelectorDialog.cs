// Stand-in for FPMXLClient.UILayer.Forms.ReportManagerMemberSelectorDialog, part of a library of the product that the repository does not hold:
// the member selector of a report element, in plain WinForms. It lists the members of the element's dimension (or
// hierarchy) with the one given in MembersSelected chosen (each one given for a multiple selection), only those that pass
// the initial filtering rules when it is given some, and the message of a filter that gave none above the list; OK hands
// back the members chosen in MembersSelected and the element's display property.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.DataManager.UI.Classes;
using FPMXLClient.Forms.Annotation;
using FPMXLClient.OlapUtilities;
using FPMXLClient.ReportManagement;

namespace FPMXLClient.UILayer.Forms
{
    public partial class ReportManagerMemberSelectorDialog : System.Windows.Forms.Form
    {
        private readonly ListBox _members = PlainDialog.List("Members", DockStyle.Fill);
        private readonly List<Member> _shown;
        private readonly object _application;

        public ReportManagerMemberSelectorDialog(object application, object usage, ReportManagerElement elem, bool multiSelection)
        {
            _application = application;
            _shown = (elem?.Hierarchy != null ? elem.Hierarchy.Members : elem?.RpDimension?.Hierarchies.SelectMany(h => h.Members) ?? Enumerable.Empty<Member>()).ToList();
            PropertyToDisplay = elem?.DisplayProperty;
            PlainDialog.Build(this, "Member Selector" + (elem?.RpDimension == null ? string.Empty : " - " + (string)elem.RpDimension.Caption),
                new Control[] { _members }, PlainDialog.Button("OK", DialogResult.OK), PlainDialog.Button("Cancel", DialogResult.Cancel));
            _members.Items.AddRange(_shown.Select(m => (object)(string)(m.Caption ?? m.Code)).ToArray());
            _members.SelectionMode = multiSelection ? SelectionMode.MultiExtended : SelectionMode.One;
        }

        public ReportManagerMemberSelectorDialog(object olapApplication, object page, ReportManagerElement t, bool arg3, object count, object keyDate)
            : this(olapApplication, page, t, arg3)
        {
        }

        public event EventHandler<DisplayPropertyChangedEventArgs> DisplayPropertyChanged;
        public string FilteringRulesErrorMessage { get; set; }
        public dynamic InitialFilteringRules { get; set; }
        public global::FPMXLClient.Connection.MemberCaptionCustomizationInfo MemberCaptionCustomizationInfo { get; set; }
        public List<IMemberSelectorResult> MembersSelected { get; set; } = new List<IMemberSelectorResult>();
        public dynamic MetaDataSortingInfo { get; set; }
        public dynamic PropertyToDisplay { get; set; }

        protected override void OnShown(EventArgs e)
        {
            var rules = InitialFilteringRules as IEnumerable<global::FPMXLClient.OlapUtilities.Utilities.FilteringRule>;
            if (rules != null)
            {
                _shown.RemoveAll(m => !rules.All(r => r.Accepts(m, _application)));
                _members.Items.Clear();
                _members.Items.AddRange(_shown.Select(m => (object)(string)(m.Caption ?? m.Code)).ToArray());
            }
            if (!string.IsNullOrEmpty(FilteringRulesErrorMessage))
                Controls.Add(new Label { Name = "FilterError", Text = FilteringRulesErrorMessage, Dock = DockStyle.Top, AutoSize = true });
            _members.SelectedIndex = -1;
            foreach (var index in MembersSelected.Select(s => s.CellInfo?.GetMemberInfo()).Where(g => g != null)
                .Select(g => _shown.FindIndex(m => string.Equals(m.ID, g.ID, StringComparison.OrdinalIgnoreCase))).Where(i => i >= 0).Take(_members.SelectionMode == SelectionMode.One ? 1 : int.MaxValue))
                _members.SetSelected(index, true);
            base.OnShown(e);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK && _members.SelectedIndex >= 0)
                MembersSelected = _members.SelectedIndices.Cast<int>().Select(i => (IMemberSelectorResult)global::FPMXLClient.UILayer.Classes.MemberSelectorResultHelper.Build(
                    new CellInfo(_shown[i], DynamicExpansionType.None), null, PropertyToDisplay, _application)).ToList();
            base.OnFormClosing(e);
        }
    }
}
