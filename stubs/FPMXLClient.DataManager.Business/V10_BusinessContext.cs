// Stand-in for FPMXLClient.DataManager.Business.V10_BusinessContext, part of a library of the product that the repository does not hold.
// The Data Manager calls of the planning server, answered by a small local replacement that keeps the packages,
// package groups and package links in memory. Running a package, a package link or a macro has no server to run
// on here: those calls change nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FPMXLClient.DataManager.Business
{
    public partial class V10_BusinessContext
    {
        private static readonly V10_BusinessContext _instance = new V10_BusinessContext();

        private readonly List<global::FPMXLClient.Package> _packages = new List<global::FPMXLClient.Package>();
        private readonly List<KeyValuePair<string, string>> _groups = new List<KeyValuePair<string, string>>();
        private readonly List<global::FPMXLClient.PackageLink> _packageLinks = new List<global::FPMXLClient.PackageLink>();

        public static V10_BusinessContext Instance
        {
            get { return _instance; }
        }

        public List<global::FPMXLClient.Package> V10_GetPackageList(object userGroup)
        {
            string group = userGroup == null ? null : userGroup.ToString();
            return _packages.Where(p => string.IsNullOrEmpty(group) || string.IsNullOrEmpty(p.UserGroup) || p.UserGroup == group).ToList();
        }

        public List<global::FPMXLClient.PackageLink> V10_GetPackageLinkList()
        {
            return _packageLinks.ToList();
        }

        public global::FPMXLClient.DataManager.Data.BPC10.PackageLinkDetail V10_GetPackageLinkDetails(string packageLinkId)
        {
            global::FPMXLClient.PackageLink link = _packageLinks.FirstOrDefault(l => l.Id == packageLinkId);
            return new global::FPMXLClient.DataManager.Data.BPC10.PackageLinkDetail { PackageLink = link };
        }

        public void V10_RunPackageLink(object packageLink, object packageConfiguration) { }

        public void V10_CreatePackageLinkPlan(object packageLinkId, object packageConfiguration, object scheduleDetail) { }

        public global::FPMXLClient.Common.Macro V10_GetMacro(global::FPMXLClient.Common.BPC10FilePath path) => default;

        public void V10_RunMacro(global::FPMXLClient.Common.Macro macro) { }

        public void V10_GetPackagePrompt(global::FPMXLClient.Package package, global::FPMXLClient.Connection.Configuration configuration) { }

        public void V10_RunPackage(global::FPMXLClient.Package package, object prompts) { }

        public void V10_AddPackageGroup(string groupId, string teamId)
        {
            _groups.Add(new KeyValuePair<string, string>(groupId, teamId));
        }

        public void V10_ModifyPackageGroup(string groupId, string newGroupId, string teamId)
        {
            int index = _groups.IndexOf(new KeyValuePair<string, string>(groupId, teamId));
            if (index >= 0)
            {
                _groups[index] = new KeyValuePair<string, string>(newGroupId, teamId);
            }
            foreach (global::FPMXLClient.Package package in _packages.Where(p => p.GroupId == groupId && p.TeamId == teamId))
            {
                package.GroupId = newGroupId;
            }
        }

        public void V10_DeletePackageGroup(string groupId, string teamId)
        {
            _groups.Remove(new KeyValuePair<string, string>(groupId, teamId));
            _packages.RemoveAll(p => p.GroupId == groupId && p.TeamId == teamId);
        }

        public void V10_AddPackage(global::FPMXLClient.Package package)
        {
            _packages.Add(package);
        }

        public void V10_ModifyPackage(global::FPMXLClient.Package oldPackage, global::FPMXLClient.Package newPackage)
        {
            int index = _packages.FindIndex(p => SamePackage(p, oldPackage));
            if (index >= 0)
            {
                _packages[index] = newPackage;
            }
        }

        public void V10_DeletePackage(global::FPMXLClient.Package package)
        {
            _packages.RemoveAll(p => SamePackage(p, package));
        }

        public void V10_CopyMovePackage(global::FPMXLClient.Package origin, global::FPMXLClient.Package destination, global::FPMXLClient.DataManager.Data.Enum.CopyMoveMode mode)
        {
            if (mode == global::FPMXLClient.DataManager.Data.Enum.CopyMoveMode.Move)
            {
                V10_DeletePackage(origin);
            }
            _packages.Add(destination);
        }

        private static bool SamePackage(global::FPMXLClient.Package a, global::FPMXLClient.Package b)
        {
            return a.PackageId == b.PackageId && a.GroupId == b.GroupId && a.TeamId == b.TeamId;
        }
    }
}
