// Stand-in for WPFUILayer.Model.MemberSelection.FormattingSheetUseSelectorDialog, part of a library of the product that the repository does not hold:
// the choice, in plain WinForms, of the line whose rules a formatting sheet's line takes (its Use cell). It lists the line that the
// Use cell names (first, chosen) and the formatting sheet's default lines; OK hands the line chosen on as UseLine.
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.DataManager.UI.Classes;
using FPMXLClient.ReportManagement;

namespace WPFUILayer.Model.MemberSelection
{
    public partial class FormattingSheetUseSelectorDialog : System.Windows.Forms.Form
    {
        private readonly ListBox _lines = PlainDialog.List("Lines", DockStyle.Fill);

        public FormattingSheetUseSelectorDialog(string txtFormula)
        {
            PlainDialog.Build(this, "Use the format of", new Control[] { _lines }, PlainDialog.Button("OK", DialogResult.OK), PlainDialog.Button("Cancel", DialogResult.Cancel));
            PlainDialog.Fill(_lines, new[] { txtFormula, FormattingSheet.MemberCellsLine, FormattingSheet.DataCellsLine }.Where(line => !string.IsNullOrEmpty(line)).Distinct());
            UseLine = _lines.SelectedItem;
        }

        public dynamic UseLine { get; set; }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK && _lines.SelectedItem is string line)
                UseLine = line;
            base.OnFormClosing(e);
        }
    }
}
