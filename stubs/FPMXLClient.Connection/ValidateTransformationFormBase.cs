// Stand-in for FPMXLClient.Connection.ValidateTransformationFormBase, part of a library of the product that the repository does not hold:
// the plain dialog that asks what a transformation file is validated with: a data file of the Data Manager's server (or none)
// and whether the file is then saved under another name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.DataManager.UI.Classes;

namespace FPMXLClient.Connection
{
    public partial class ValidateTransformationFormBase
    {
        private const string NoDataFile = "(no data file)";
        private readonly ListBox _dataFiles = PlainDialog.List("DataFiles", DockStyle.Fill);
        private readonly CheckBox _saveAs = new CheckBox { Name = "SaveAs", Text = "Save as", Dock = DockStyle.Bottom };
        private readonly List<BPC10FilePath> _paths = new List<BPC10FilePath> { null };

        public static ValidateTransformationFormBase CreateDialog(bool clientValidation) => new ValidateTransformationFormBase();

        public ValidateTransformationFormBase()
        {
            PlainDialog.Build(this, "Validate transformation file", new Control[] { _dataFiles, _saveAs },
                PlainDialog.Button("OK", DialogResult.OK), PlainDialog.Button("Cancel", DialogResult.Cancel));
            var store = LocalServer.Through(ConnectionManager.DataManagerConnection);
            foreach (var team in new[] { string.Empty }.Concat(store.GetTeams().Select(t => t.Key)))
                foreach (var folder in store.GetFolders(BPC10SubModule.DataManagementFile.ToString(), team))
                    _paths.AddRange(store.GetFiles(BPC10SubModule.DataManagementFile.ToString(), team, folder)
                        .Select(f => new BPC10FilePath(team, BPC10Module.DataManagement, BPC10SubModule.DataManagementFile, folder, f.Value)));
            PlainDialog.Fill(_dataFiles, _paths.Select(p => p == null ? NoDataFile : p.UIPath.TrimStart('/')));
        }

        public bool SaveAs
        {
            get => _saveAs.Checked;
            set => _saveAs.Checked = value;
        }

        public global::FPMXLClient.ReportManagement.Migration.ValidationDataInfo ValidationData
        {
            get => new global::FPMXLClient.ReportManagement.Migration.ValidationDataInfo { DataFile = _dataFiles.SelectedIndex < 0 ? null : _paths[_dataFiles.SelectedIndex] };
            set { }
        }
    }
}
