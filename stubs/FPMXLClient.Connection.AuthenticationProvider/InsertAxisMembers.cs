// Stand-in for FPMXLClient.Connection.AuthenticationProvider.InsertAxisMembers, part of a library of the product that the repository does not hold:
// the dialog that inserts members into an axis of the active report, in plain WinForms. It lists the members of the
// hierarchy of the member cell selected (the members to insert are the ones chosen), and whether they replace the selected
// member or go in at the selection (else at the end of the axis); OK hands back the members chosen, in the list's order (SelectionResult).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.DataManager.UI.Classes;
using FPMXLClient.OlapUtilities;
using FPMXLClient.ReportManagement;

namespace FPMXLClient.Connection.AuthenticationProvider
{
    public partial class InsertAxisMembers : System.Windows.Forms.Form
    {
        private readonly ListBox _members = new ListBox { Name = "Members", Dock = DockStyle.Fill, SelectionMode = SelectionMode.MultiSimple, IntegralHeight = false };
        private readonly CheckBox _replace = new CheckBox { Name = "Replace", Text = "Replace the selected member", Dock = DockStyle.Bottom };
        private readonly CheckBox _inPlace = new CheckBox { Name = "InsertInPlace", Text = "Insert at the selection", Dock = DockStyle.Bottom, Checked = true };
        private List<Member> _shown = new List<Member>();

        public InsertAxisMembers()
        {
            PlainDialog.Build(this, "Insert Members", new Control[] { _members, _inPlace, _replace },
                PlainDialog.Button("OK", DialogResult.OK), PlainDialog.Button("Cancel", DialogResult.Cancel));
        }

        // The members of the hierarchy of the member at the selection of the active report; a report with no laid-out axis
        // needs a refresh first.
        public void Init(global::FPMXLClient.Office.IOfficeConnectionContainer officeConnectionContainer, global::FPMXLClient.Office.EPMReportManager activeEpmReportManager, global::Microsoft.Office.Interop.Excel.Range activeRange, ref bool noForceBasicWrite)
        {
            var report = activeEpmReportManager?.GetActiveReport();
            var cell = activeRange == null ? null : new Cell(activeRange.Row, activeRange.Column);
            noForceBasicWrite = report != null && (!report.DownAxis.HasResultMembers() || !report.AcrossAxis.HasResultMembers());
            var member = report == null || cell == null ? null : report.DownAxis.GetMemberAt(cell) ?? report.AcrossAxis.GetMemberAt(cell);
            _shown = member?.Hierarchy?.Members.ToList() ?? new List<Member>();
            _members.Items.AddRange(_shown.Select(m => (object)(string)(m.Caption ?? m.Code)).ToArray());
        }

        public bool InsertInPlace => _inPlace.Checked;
        public bool Replace => _replace.Checked;
        public List<Member> SelectionResult => _members.SelectedIndices.Cast<int>().Select(i => _shown[i]).ToList();
    }
}
