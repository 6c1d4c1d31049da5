// Stand-in for FPMXLClient.DataManager.UI.Classes.V10_WizzardManagerLink, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.DataManager.UI.Classes
{
    public partial class V10_WizzardManagerLink
    {
        public V10_WizzardManagerLink(object name, global::FPMXLClient.DataManager.Data.BPC10.PackageLinkDetail packageLinkDetails) {  }
        public bool RunWizzardWithSchedulerLink(object arg0, bool arg1) => default;
        public dynamic SchedulerUI { get; set; }
        public dynamic WizzardQuestion { get; set; }
    }
}
