// Stand-in for FPMXLClient.Common.RunPackageLinkDialog, part of a library of the product that the repository does not hold:
// the package links of the server, in plain WinForms. Run asks the prompts of the chosen link and runs it, schedules it or both;
// in the organize list, Remove removes it from the server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.DataManager.Business;
using FPMXLClient.DataManager.UI.Classes;
using FPMXLClient.DataManager.UI;

namespace FPMXLClient.Common
{
    public partial class RunPackageLinkDialog : Form
    {
        private readonly ListBox _linkList = PlainDialog.List("PackageLinks", DockStyle.Fill);
        private readonly List<global::FPMXLClient.PackageLink> _links;

        public RunPackageLinkDialog(object type)
        {
            _links = V10_BusinessContext.Instance.V10_GetPackageLinkList();
            bool run = !(type is PACKAGE_LINK_DIALOG_TYPE t) || t == PACKAGE_LINK_DIALOG_TYPE.RUN;
            PlainDialog.Build(this, run ? "Run package link" : "Organize package links", new Control[] { _linkList },
                run ? PlainDialog.Button("Run", RunSelectedLink) : PlainDialog.Button("Remove", RemoveSelectedLink), PlainDialog.Button("Close", DialogResult.Cancel));
            PlainDialog.Fill(_linkList, _links.Select(l => l.Name + " - " + l.Description));
        }

        public bool CanAddPackage { get; set; }
        public bool CanCancelAnyUserPackage { get; set; }
        public bool CanCancelUserPackage { get; set; }
        public bool CanDeleteAnyUserPackage { get; set; }

        // In the organize list, a user who may manage packages removes the chosen link from the server.
        private void RemoveSelectedLink()
        {
            if (_linkList.SelectedIndex < 0 || !CanAddPackage)
                return;
            V10_BusinessContext.Instance.V10_DeletePackageLink(_links[_linkList.SelectedIndex]);
            _links.RemoveAt(_linkList.SelectedIndex);
            PlainDialog.Fill(_linkList, _links.Select(l => l.Name + " - " + l.Description));
        }

        private void RunSelectedLink()
        {
            if (_linkList.SelectedIndex < 0)
                return;
            var link = _links[_linkList.SelectedIndex];
            var details = V10_BusinessContext.Instance.V10_GetPackageLinkDetails(link.Id);
            var wizard = new V10_WizzardManagerLink(link.Name, details);
            if (!wizard.RunWizzardWithSchedulerLink(this, true))
                return;
            if (wizard.WizzardQuestion != UserControls.WizzardQuestionChoice.Scheduled)
                V10_BusinessContext.Instance.V10_RunPackageLink(link, details.PackageConfiguration);
            if (wizard.WizzardQuestion != UserControls.WizzardQuestionChoice.Immediately)
                V10_BusinessContext.Instance.V10_CreatePackageLinkPlan(link.Id, details.PackageConfiguration, UIScheduleManager.GetScheduleDetail(wizard.SchedulerUI.GetResult()));
        }
    }
}
