// Stand-in for FPMXLClient.Common.RunPackageDialog, part of a library of the product that the repository does not hold:
// the package list of the Data Manager, in plain WinForms: the teams it is given, the package groups of the chosen team
// and their packages, as the server answers them. Run runs the chosen package (its prompts are asked first); in the
// organize list, Remove removes it from the server.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.DataManager.Business;
using FPMXLClient.DataManager.UI.Classes;

namespace FPMXLClient.Common
{
    public partial class RunPackageDialog : Form
    {
        private readonly List<BPC10Team> _teams;
        private readonly ListBox _teamList = PlainDialog.List("Teams", DockStyle.Left);
        private readonly ListBox _groupList = PlainDialog.List("Groups", DockStyle.Left);
        private readonly ListBox _packageList = PlainDialog.List("Packages", DockStyle.Fill);
        private readonly Label _status = new Label { Name = "Status", Dock = DockStyle.Bottom, Height = 20 };
        private List<global::FPMXLClient.Package> _packages = new List<global::FPMXLClient.Package>();

        public RunPackageDialog(object teams, object type)
        {
            _teams = ((teams as IEnumerable) ?? new object[0]).OfType<BPC10Team>().ToList();
            bool organize = type is PACKAGE_DIALOG_TYPE t && t == PACKAGE_DIALOG_TYPE.PACKAGE_ORGANIZE_LOG;
            PlainDialog.Build(this, organize ? "Organize package list" : "Run package", new Control[] { _packageList, _groupList, _teamList, _status },
                organize ? PlainDialog.Button("Remove", RemovePackage) : PlainDialog.Button("Run", RunSelectedPackage),
                PlainDialog.Button("Close", DialogResult.Cancel));
            _teamList.SelectedIndexChanged += (sender, e) => PlainDialog.Fill(_groupList, V10_BusinessContext.Instance.V10_GetPackageGroupList(SelectedTeamId));
            _groupList.SelectedIndexChanged += (sender, e) => ShowPackages();
            PlainDialog.Fill(_teamList, _teams.Select(team => string.IsNullOrEmpty(team.Id) ? "(my packages)" : team.Description ?? team.Id));
        }

        public bool CanCancelAnyUserPackage { get; set; }
        public bool CanCancelUserPackage { get; set; }
        public bool CanDeleteAnyUserPackage { get; set; }
        public bool CanDownload { get; set; }
        public bool CanManageAdminPackage { get; set; }
        public bool CanUpload { get; set; }

        private string SelectedTeamId => _teamList.SelectedIndex < 0 ? string.Empty : _teams[_teamList.SelectedIndex].Id ?? string.Empty;

        public global::FPMXLClient.Package SelectedPackage => _packageList.SelectedIndex < 0 ? null : _packages[_packageList.SelectedIndex];

        private void ShowPackages()
        {
            _packages = V10_BusinessContext.Instance.V10_GetPackageList(null)
                .Where(p => !string.IsNullOrEmpty(p.PackageId) && string.Equals(p.TeamId ?? string.Empty, SelectedTeamId, StringComparison.OrdinalIgnoreCase) && string.Equals(p.GroupId, _groupList.SelectedItem as string, StringComparison.OrdinalIgnoreCase)).ToList();
            PlainDialog.Fill(_packageList, _packages.Select(p => p.PackageId + " - " + p.PackageDesc));
        }

        private void RunSelectedPackage()
        {
            if (SelectedPackage != null)
                _status.Text = RunPackageHelper.RunPackage(SelectedPackage) ?? string.Empty;
        }

        private void RemovePackage()
        {
            if (SelectedPackage == null || !CanManageAdminPackage)
                return;
            V10_BusinessContext.Instance.V10_DeletePackage(SelectedPackage);
            ShowPackages();
        }
    }
}
