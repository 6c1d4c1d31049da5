// Stand-in for FPMXLClient.Common.FileLoadDialog, part of a library of the product that the repository does not hold:
// uploads a local file to the Data Manager's data files on the server, or downloads one, in plain WinForms: the teams,
// the server folder, the files it holds, the local file (Browse picks it) and Upload or Download.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Connection;
using FPMXLClient.DataManager.Business;
using FPMXLClient.DataManager.UI.Classes;

namespace FPMXLClient.Common
{
    public partial class FileLoadDialog : Form
    {
        private readonly List<BPC10Team> _teams = DataManagerFilesBusinessContext.Instance.GetCurrentTeams(true, false, false, false);
        private readonly ListBox _teamList = PlainDialog.List("Teams", DockStyle.Left);
        private readonly ListBox _fileList = PlainDialog.List("Files", DockStyle.Fill);
        private readonly TextBox _folder = new TextBox { Name = "Folder", Dock = DockStyle.Top };
        private readonly TextBox _localFile = new TextBox { Name = "LocalFile", Dock = DockStyle.Bottom };
        private readonly Label _status = new Label { Name = "Status", Dock = DockStyle.Bottom, Height = 20 };

        public FileLoadDialog(object module, object application, object type)
        {
            bool upload = !(type is FILE_LOAD_DIALOG_TYPE t) || t == FILE_LOAD_DIALOG_TYPE.FILE_LOAD;
            PlainDialog.Build(this, upload ? "Upload data file" : "Download data file", new Control[] { _fileList, _teamList, _folder, _localFile, _status },
                PlainDialog.Button("Browse", () => BrowseLocal(upload)), upload ? PlainDialog.Button("Upload", Upload) : PlainDialog.Button("Download", Download),
                PlainDialog.Button("Close", DialogResult.Cancel));
            _teamList.SelectedIndexChanged += (sender, e) => ShowFiles();
            _folder.TextChanged += (sender, e) => ShowFiles();
            PlainDialog.Fill(_teamList, _teams.Select(team => string.IsNullOrEmpty(team.Id) ? "(my files)" : team.Description ?? team.Id));
        }

        private BPC10FolderPath Folder => new BPC10FolderPath(_teamList.SelectedIndex < 0 ? string.Empty : _teams[_teamList.SelectedIndex].Id, BPC10Module.DataManagement, BPC10SubModule.DataManagementFile, _folder.Text);

        private void ShowFiles() => PlainDialog.Fill(_fileList, DataManagerFilesBusinessContext.Instance.GetFiles(Folder).Select(f => (string)f.Name));

        private void BrowseLocal(bool upload)
        {
            using (FileDialog dialog = upload ? (FileDialog)new OpenFileDialog() : new SaveFileDialog { FileName = _fileList.SelectedItem as string ?? string.Empty })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    _localFile.Text = dialog.FileName;
        }

        // Uploads the local file into the folder, under its own name; a file that is missing, empty or refused shows why.
        private void Upload()
        {
            try
            {
                if (new FileInfo(_localFile.Text).Length == 0)
                    throw new InvalidDataException("The file " + _localFile.Text + " is empty.");
                DataManagerFilesBusinessContext.Instance.CreateFile(new BPC10FilePath(Folder, Path.GetFileName(_localFile.Text)), _localFile.Text, null);
            }
            catch (System.Exception ex)
            {
                MessageBoxControler.Show(ex, ex.Message, "Upload failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            _status.Text = "Uploaded " + Path.GetFileName(_localFile.Text);
            ShowFiles();
        }

        // Downloads the chosen file to the local file (a folder: under the file's name).
        private void Download()
        {
            if (!(_fileList.SelectedItem is string name))
                return;
            string target = Directory.Exists(_localFile.Text) ? Path.Combine(_localFile.Text, name) : _localFile.Text;
            File.WriteAllBytes(target, DataManagerFilesBusinessContext.Instance.GetFile(new BPC10FilePath(Folder, name), null).FilesBytes);
            _status.Text = "Downloaded " + target;
        }
    }
}
