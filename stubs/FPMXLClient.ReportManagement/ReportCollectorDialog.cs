// Stand-in for FPMXLClient.ReportManagement.ReportCollectorDialog, part of a library of the product that the repository does not hold:
// the EVDRE report collector, in plain WinForms. It offers where to collect the EVDRE reports (the active worksheet, the
// active workbook, a folder of the server's report library, a local folder) and whether to migrate copies; OK hands back
// the choice (ReportCollectionParameters) and, for the server, the folder chosen.
using System;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Connection;
using FPMXLClient.DataManager.UI.Classes;
using FPMXLClient.Migration;

namespace FPMXLClient.ReportManagement
{
    public partial class ReportCollectorDialog : System.Windows.Forms.Form
    {
        private readonly ComboBox _location = new ComboBox { Name = "Location", Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly CheckBox _doCopy = new CheckBox { Name = "DoCopy", Text = "Migrate copies of the reports", Dock = DockStyle.Top };
        private readonly TextBox _serverFolder = new TextBox { Name = "ServerFolder", Dock = DockStyle.Top };
        private readonly TextBox _localFolder = new TextBox { Name = "LocalFolder", Dock = DockStyle.Top };

        public ReportCollectorDialog(object migrationConnection)
        {
            PlainDialog.Build(this, "EVDRE Report Collector", new Control[]
                {
                    _localFolder, new Label { Text = "Local folder", Dock = DockStyle.Top },
                    _serverFolder, new Label { Text = "Server folder (reports library)", Dock = DockStyle.Top },
                    _doCopy, _location, new Label { Text = "Collect the reports of", Dock = DockStyle.Top },
                },
                PlainDialog.Button("OK", DialogResult.OK), PlainDialog.Button("Cancel", DialogResult.Cancel));
            _location.Items.AddRange(new object[] { MigrationCollectorType.ActiveWorksheet, MigrationCollectorType.ActiveWorkbook, MigrationCollectorType.BPC, MigrationCollectorType.LocalFolder });
            _location.SelectedIndex = 0;
        }

        public BPC10FolderPath BPC10FolderPath { get; set; }
        public UIReportsCollectorResult ReportCollectionParameters { get; set; }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                ReportCollectionParameters = new UIReportsCollectorResult
                {
                    ReportLocation = (MigrationCollectorType)_location.SelectedItem,
                    DoCopy = _doCopy.Checked,
                    LocalFolderRequested = _localFolder.Text,
                };
                BPC10FolderPath = _serverFolder.Text.Length == 0 ? null : new BPC10FolderPath(string.Empty, global::FPMXLClient.Common.BPC10Module.Outlook, global::FPMXLClient.Common.BPC10SubModule.Reports, _serverFolder.Text);
            }
            base.OnFormClosing(e);
        }
    }
}
