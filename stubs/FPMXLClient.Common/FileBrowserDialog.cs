// Stand-in for FPMXLClient.Common.FileBrowserDialog, part of a library of the product that the repository does not hold:
// the server file browser, in plain WinForms. It lists the teams it is given (the user's own folder first), the folders of
// the chosen team under its sub-module and their files, as the server answers them through the connection; it hands back
// the folder, the file name, the files chosen and, on save over an existing file, that file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Connection;
using FPMXLClient.XLServices.Files;
using FileInfo = FPMXLClient.XLServices.Data.Files.Model.FileInfo;

namespace FPMXLClient.Common
{
    public partial class FileBrowserDialog : Form
    {
        private readonly List<BPC10Team> _teams;
        private readonly BPC10Module _module;
        private readonly BPC10SubModule _subModule;
        private readonly FilesBusinessContext _files;
        private readonly ComboBox _teamList = new ComboBox { Name = "Teams", Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ListBox _folderList = new ListBox { Name = "Folders", Dock = DockStyle.Left, Width = 160 };
        private readonly ListBox _fileList = new ListBox { Name = "Files", Dock = DockStyle.Fill, SelectionMode = SelectionMode.MultiExtended };
        private readonly TextBox _fileName = new TextBox { Name = "FileName", Dock = DockStyle.Bottom };
        private List<FileInfo> _shownFiles = new List<FileInfo>();

        // (connection, teams, module, sub-module, application) or (teams, module, sub-module, application, ...), as src/ calls it.
        public FileBrowserDialog(object arg0, object arg1, object arg2, object arg3, object arg4)
            : this(arg0 is IEnumerable ? null : arg0, (arg0 as IEnumerable ?? arg1 as IEnumerable)?.OfType<BPC10Team>(),
                arg0 is IEnumerable ? arg1 : arg2, arg0 is IEnumerable ? arg2 : arg3)
        {
        }

        public FileBrowserDialog(object teams, object module, object subModule, object application)
            : this(null, (teams as IEnumerable)?.OfType<BPC10Team>(), module, subModule)
        {
        }

        private FileBrowserDialog(object connection, IEnumerable<BPC10Team> teams, object module, object subModule)
        {
            _teams = (teams ?? Enumerable.Empty<BPC10Team>()).ToList();
            _module = module is BPC10Module m ? m : BPC10Module.Outlook;
            // A set of filters by sub-module (macros, documents, presentations) browses the first of them.
            _subModule = subModule is BPC10SubModule s ? s : (subModule as IDictionary)?.Values.OfType<BPC10SubModule>().FirstOrDefault() ?? BPC10SubModule.Document;
            bool dataManager = _module == BPC10Module.DataManagement || _module == BPC10Module.DataManager || _module == BPC10Module.ApplicationAdministration || _module == BPC10Module.AnalyzerOne;
            _files = new FilesBusinessContext(connection ?? (dataManager ? ConnectionManager.DataManagerConnection : ConnectionManager.FilesManagementConnection));

            global::FPMXLClient.DataManager.UI.Classes.PlainDialog.Build(this, _subModule.ToString(), new Control[] { _fileList, _folderList, _teamList, _fileName },
                global::FPMXLClient.DataManager.UI.Classes.PlainDialog.Button("OK", DialogResult.OK), global::FPMXLClient.DataManager.UI.Classes.PlainDialog.Button("Cancel", DialogResult.Cancel));
            _teamList.Items.AddRange(_teams.Select(t => (object)(string.IsNullOrEmpty(t.Id) ? "(my folder)" : t.Description ?? t.Id)).ToArray());
            _teamList.SelectedIndexChanged += (sender, e) => ShowFolders();
            _folderList.SelectedIndexChanged += (sender, e) => ShowFiles();
            _fileList.SelectedIndexChanged += (sender, e) => { if (_fileList.SelectedIndex >= 0) _fileName.Text = _shownFiles[_fileList.SelectedIndex].Name; };
            if (_teamList.Items.Count > 0)
                _teamList.SelectedIndex = 0;
        }

        public void AddFilter(global::FPMXLClient.UILayer.Classes.BrowserFilter filter) { }
        public void AddFilters(object filters) { }

        public FILE_BROWSER_DIALOG_TYPE DialogType { get; set; }

        public string FileName
        {
            get { return _fileName.Text; }
            set { _fileName.Text = value; }
        }

        public BPC10FilePath FilePath => new BPC10FilePath(FolderPath, FileName) { ResourceID = FileToUpdate?.ResourceID };

        // On save, the file of the folder that bears the name given (null: a new file).
        public FileInfo FileToUpdate => _shownFiles.FirstOrDefault(f => string.Equals((string)f.Name, FileName, StringComparison.OrdinalIgnoreCase));

        public BPC10FolderPath FolderPath => new BPC10FolderPath(SelectedTeam?.Id ?? string.Empty, _module, _subModule, _folderList.SelectedItem as string ?? string.Empty);

        // The files chosen, else the one named.
        public FileInfo[] SelectedFiles
        {
            get
            {
                var chosen = _fileList.SelectedIndices.Cast<int>().Select(i => _shownFiles[i]).ToArray();
                return chosen.Length > 0 ? chosen : _shownFiles.Where(f => string.Equals((string)f.Name, FileName, StringComparison.OrdinalIgnoreCase)).ToArray();
            }
        }

        public BPC10Team SelectedTeam => _teamList.SelectedIndex < 0 ? null : _teams[_teamList.SelectedIndex];

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
                global::FPMXLClient.Commun.Classes.Excel.FileBrowserManager.FileBrowserCategory = global::FPMXLClient.DataManager.Common.FILE_BROWSER_CATEGORY.SERVER;
            base.OnFormClosing(e);
        }

        private void ShowFolders()
        {
            _folderList.Items.Clear();
            _folderList.Items.AddRange(_files.GetFolders(new BPC10FolderPath(SelectedTeam?.Id ?? string.Empty, _module, _subModule, string.Empty)).Cast<object>().ToArray());
            if (_folderList.Items.Count > 0)
                _folderList.SelectedIndex = 0;
        }

        private void ShowFiles()
        {
            _shownFiles = _files.GetFiles(FolderPath);
            _fileList.Items.Clear();
            _fileList.Items.AddRange(_shownFiles.Select(f => (object)(string)f.Name).ToArray());
        }
    }
}
