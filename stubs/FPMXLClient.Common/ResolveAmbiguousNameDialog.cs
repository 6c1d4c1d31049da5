// Stand-in for FPMXLClient.Common.ResolveAmbiguousNameDialog, part of a library of the product that the repository does not hold:
// the choice among the members that share a caption, in plain WinForms. It lists the candidates as src hands them (each
// dimension or hierarchy, then its members with their ancestors' captions); OK hands the member chosen on as selectedItem (its unique name).
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FPMXLClient.DataManager.UI.Classes;

namespace FPMXLClient.Common
{
    public partial class ResolveAmbiguousNameDialog : System.Windows.Forms.Form
    {
        private readonly ListBox _candidates = PlainDialog.List("Members", DockStyle.Fill);
        private readonly List<object> _candidateMembers;

        public ResolveAmbiguousNameDialog(object applicationLanguage, string cellContent, System.Collections.Generic.List<object> candidateMembers, global::FPMXLClient.OlapUtilities.OlapApplication application, object sheetOfficeDocument)
        {
            PlainDialog.Build(this, "Several members are named " + cellContent, new Control[] { _candidates }, PlainDialog.Button("OK", DialogResult.OK), PlainDialog.Button("Cancel", DialogResult.Cancel));
            _candidateMembers = candidateMembers;
            PlainDialog.Fill(_candidates, candidateMembers.ConvertAll(c => c is ResolveAmbigDimHier header ? (string)header.dimHierCaption : "    " + ((global::WPFUILayer.View.MemberRecognition.ResolveAmbigMember)c).memberName));
        }

        public dynamic selectedItem { get; set; }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK && _candidates.SelectedIndex >= 0 && _candidateMembers[_candidates.SelectedIndex] is global::WPFUILayer.View.MemberRecognition.ResolveAmbigMember member)
                selectedItem = member.memberUniqueName;
            base.OnFormClosing(e);
        }
    }
}
