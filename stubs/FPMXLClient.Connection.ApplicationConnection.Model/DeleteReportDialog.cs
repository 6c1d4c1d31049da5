// Stand-in for FPMXLClient.Connection.ApplicationConnection.Model.DeleteReportDialog, part of a library of the product that the repository does not hold.
// The reports of the sheet in a list and a "clear all cells" check box; OK gives back the chosen report and the box.
using System;
using System.Windows.Forms;

namespace FPMXLClient.Connection.ApplicationConnection.Model
{
    public partial class DeleteReportDialog : global::FPMXLClient.UILayer.Forms.BaseFormOkCancel
    {
        private readonly ListBox _reports = new ListBox { Name = "Reports", Dock = DockStyle.Fill };
        private readonly CheckBox _clearAllCells = new CheckBox { Name = "ClearAllCells", Dock = DockStyle.Bottom, Text = "Clear all cells of the report" };

        public DeleteReportDialog(global::FPMXLClient.Office.EPMReportManager activeEpmReportManager)
        {
            Text = "Delete Report";
            _reports.Items.AddRange(activeEpmReportManager.GetReportList().ToArray());
            _reports.SelectedIndexChanged += (sender, e) => ButtonOkEnabled = _reports.SelectedItem != null;
            ButtonOkEnabled = false;
            panelMain.Controls.Add(_reports);
            panelMain.Controls.Add(_clearAllCells);
        }

        public bool HasToClearAllCells { get; set; }
        public string ReportIdentToDelete { get; set; }

        protected override void ButtonOk_Click(object sender, EventArgs e)
        {
            ReportIdentToDelete = (string)_reports.SelectedItem;
            HasToClearAllCells = _clearAllCells.Checked;
            base.ButtonOk_Click(sender, e);
        }
    }
}
