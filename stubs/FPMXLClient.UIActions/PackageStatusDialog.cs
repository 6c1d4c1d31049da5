// Stand-in for FPMXLClient.UIActions.PackageStatusDialog, part of a library of the product that the repository does not hold:
// the run statuses of packages (or of package links) that the server keeps, newest first, in plain WinForms; the user's
// own runs, or all users' runs when the user may manage them. Refresh reads them again.
using System;
using System.Windows.Forms;
using FPMXLClient.DataManager.Business;
using FPMXLClient.DataManager.UI.Classes;

namespace FPMXLClient.UIActions
{
    public partial class PackageStatusDialog : Form
    {
        private readonly bool _isLink;
        private readonly ListBox _statusList = PlainDialog.List("Statuses", DockStyle.Fill);

        public PackageStatusDialog(bool isLink)
        {
            _isLink = isLink;
            PlainDialog.Build(this, isLink ? "Package link status" : "Package status", new Control[] { _statusList },
                PlainDialog.Button("Refresh", ShowStatuses), PlainDialog.Button("Close", DialogResult.Cancel));
            ShowStatuses();
        }

        public bool CanCancelAnyUserPackage { get; set; }
        public bool CanCancelUserPackage { get; set; }
        public bool CanDeleteAnyUserPackage { get; set; }

        public ListBox.ObjectCollection Statuses => _statusList.Items;

        protected override void OnShown(EventArgs e)
        {
            ShowStatuses();
            base.OnShown(e);
        }

        private void ShowStatuses() => PlainDialog.Fill(_statusList, V10_BusinessContext.Instance.V10_GetStatusList(_isLink, CanCancelAnyUserPackage));
    }
}
