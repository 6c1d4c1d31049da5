// Stand-in for FPMXLClient.Common.FileBrowserDialog, part of a library of the product that the repository does not hold:
// the server file browser, in plain WinForms. It lists the teams it is given (the user's own folder first), the folders of
// the chosen team under its sub-module and their files, as the server answers them through the connection (those that match
// the filter chosen among the ones it is given, else all); it hands back the folder, the file name, the files chosen and, on
// save over an existing file, that file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using FPMXLClient.Connection;
using FPMXLClient.XLServices.Files;
using BrowserFilter = FPMXLClient.UILayer.Classes.BrowserFilter;
using FileInfo = FPMXLClient.XLServices.Data.Files.Model.FileInfo;

namespace FPMXLClient.Common
{
    public partial class FileBrowserDialog : Form
    {
        private readonly List<BPC10Team> _teams;
        private readonly BPC10Module _module;
        private BPC10SubModule _subModule;
        private readonly IDictionary _subModules;
        private readonly FilesBusinessContext _files;
        private readonly ComboBox _teamList = new ComboBox { Name = "Teams", Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ListBox _folderList = new ListBox { Name = "Folders", Dock = DockStyle.Left, Width = 160 };
        private readonly ListBox _fileList = new ListBox { Name = "Files", Dock = DockStyle.Fill, SelectionMode = SelectionMode.MultiExtended };
        private readonly TextBox _fileName = new TextBox { Name = "FileName", Dock = DockStyle.Bottom };
        private readonly ComboBox _filterList = new ComboBox { Name = "Filters", Dock = DockStyle.Bottom, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly List<BrowserFilter> _filters = new List<BrowserFilter>();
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
            // A set of filters by sub-module (macros, documents, presentations) browses the first of them, then the one of the filter chosen.
            _subModules = subModule as IDictionary;
            _subModule = subModule is BPC10SubModule s ? s : _subModules?.Values.OfType<BPC10SubModule>().FirstOrDefault() ?? BPC10SubModule.Document;
            bool dataManager = _module == BPC10Module.DataManagement || _module == BPC10Module.DataManager || _module == BPC10Module.ApplicationAdministration || _module == BPC10Module.AnalyzerOne;
            _files = new FilesBusinessContext(connection ?? (dataManager ? ConnectionManager.DataManagerConnection : ConnectionManager.FilesManagementConnection));

            global::FPMXLClient.DataManager.UI.Classes.PlainDialog.Build(this, _subModule.ToString(), new Control[] { _fileList, _folderList, _teamList, _fileName, _filterList },
                global::FPMXLClient.DataManager.UI.Classes.PlainDialog.Button("OK", DialogResult.OK), global::FPMXLClient.DataManager.UI.Classes.PlainDialog.Button("Cancel", DialogResult.Cancel));
            _teamList.Items.AddRange(_teams.Select(t => (object)(string.IsNullOrEmpty(t.Id) ? "(my folder)" : t.Description ?? t.Id)).ToArray());
            _teamList.SelectedIndexChanged += (sender, e) => ShowFolders();
            _folderList.SelectedIndexChanged += (sender, e) => ShowFiles();
            _fileList.SelectedIndexChanged += (sender, e) => { if (_fileList.SelectedIndex >= 0) _fileName.Text = _shownFiles[_fileList.SelectedIndex].Name; };
            _filterList.SelectedIndexChanged += (sender, e) =>
            {
                if (_subModules?[_filters[_filterList.SelectedIndex]] is BPC10SubModule chosen && chosen != _subModule)
                {
                    _subModule = chosen;
                    ShowFolders();
                }
                else if (_folderList.SelectedIndex >= 0)
                    ShowFiles();
            };
            if (_teamList.Items.Count > 0)
                _teamList.SelectedIndex = 0;
            AddFilters(_subModules?.Keys);
        }

        // The filters offered, the first one chosen.
        public void AddFilter(BrowserFilter filter)
        {
            _filters.Add(filter);
            _filterList.Items.Add(filter.ToString());
            if (_filterList.SelectedIndex < 0)
                _filterList.SelectedIndex = 0;
        }

        public void AddFilters(object filters)
        {
            foreach (var filter in (filters as IEnumerable)?.OfType<BrowserFilter>() ?? Enumerable.Empty<BrowserFilter>())
                AddFilter(filter);
        }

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
            _shownFiles = _files.GetFiles(FolderPath).Where(f => Matches((string)f.Name)).ToList();
            _fileList.Items.Clear();
            _fileList.Items.AddRange(_shownFiles.Select(f => (object)(string)f.Name).ToArray());
        }

        // A name matches the chosen filter when it matches one of its patterns ('*' any characters, '?' one, "*.*" all; ';'
        // between them).
        private bool Matches(string name) =>
            _filterList.SelectedIndex < 0 || _filters[_filterList.SelectedIndex].Pattern.Split(';').Select(p => p.Trim() == "*.*" ? "*" : p.Trim()).Any(pattern =>
                Regex.IsMatch(name ?? string.Empty, "^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase));
    }
}
