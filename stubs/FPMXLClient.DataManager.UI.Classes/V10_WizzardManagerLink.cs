// Stand-in for FPMXLClient.DataManager.UI.Classes.V10_WizzardManagerLink, part of a library of the product that the repository does not hold:
// the run wizard of a package link: the prompts of its packages, and whether to run it now, on a schedule or both.
using System;

namespace FPMXLClient.DataManager.UI.Classes
{
    public partial class V10_WizzardManagerLink
    {
        private readonly string _title;
        private readonly global::FPMXLClient.DataManager.Data.BPC10.PackageLinkDetail _details;

        public V10_WizzardManagerLink(object name, global::FPMXLClient.DataManager.Data.BPC10.PackageLinkDetail packageLinkDetails)
        {
            _title = name as string;
            _details = packageLinkDetails;
        }

        public bool RunWizzardWithSchedulerLink(object owner, bool withScheduler)
        {
            using (var form = new PromptsForm(_title, ((global::FPMXLClient.Connection.Configuration)_details.PackageConfiguration).Prompts, withScheduler))
            {
                if (!form.Ask())
                    return false;
                WizzardQuestion = form.When;
                SchedulerUI = new Scheduler(form.Schedule);
                return true;
            }
        }

        public Scheduler SchedulerUI { get; set; }
        public global::FPMXLClient.DataManager.UI.UserControls.WizzardQuestionChoice WizzardQuestion { get; set; }

        // The schedule typed in the wizard.
        public class Scheduler
        {
            private readonly string _schedule;
            public Scheduler(string schedule) { _schedule = schedule; }
            public string GetResult() => _schedule;
        }
    }
}
