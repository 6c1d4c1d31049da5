// Stand-in for FPMXLClient.DataManager.Business.V10_BusinessContext, part of a library of the product that the repository does not hold:
// the Data Manager calls of the planning server. They go through the Data Manager connection to the server's Data Manager
// store (LocalServer.Stores.cs): package groups, packages and their prompts, package links, schedules, runs and their statuses,
// and macros (files of its Macro folders).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using FPMXLClient.Connection;
using FPMXLClient.DataManager.Data.BPC10.Prompts;
using BPC10Package = FPMXLClient.DataManager.Data.BPC10.Package;
using BPC10PackageLink = FPMXLClient.DataManager.Data.BPC10.PackageLink;

namespace FPMXLClient.DataManager.Business
{
    public partial class V10_BusinessContext
    {
        private static readonly V10_BusinessContext _instance = new V10_BusinessContext();

        public static V10_BusinessContext Instance
        {
            get { return _instance; }
        }

        private static LocalServer.Store Server => LocalServer.Through(ConnectionManager.DataManagerConnection);

        private static BPC10Package ToPackage(XElement p) => new BPC10Package
        {
            TeamId = (string)p.Attribute("Team"), GroupId = (string)p.Attribute("Group"), PackageId = (string)p.Attribute("Id"),
            PackageDesc = (string)p.Attribute("Description"), PackageType = (string)p.Attribute("Type"), FileName = (string)p.Attribute("File"),
            UserGroup = (string)p.Attribute("UserGroup"),
        };

        private static AnswerPrompt ToPrompt(XElement p) => new AnswerPrompt
        {
            Name = (string)p.Attribute("Name"), Kind = (string)p.Attribute("Kind"), Question = (string)p.Attribute("Question"),
            Value = global::FPMXLClient.Common.FileManager.GetSavedAnswer((string)p.Attribute("Name")) ?? (string)p.Attribute("Default"),
        };

        private static Dictionary<string, string> Answers(object prompts) =>
            ((prompts as IEnumerable<AnswerPrompt>) ?? Enumerable.Empty<AnswerPrompt>()).GroupBy(p => p.Name).ToDictionary(g => g.Key, g => g.Last().Value);

        // The packages the user group may run (none given: all); a group that holds none is a row with no package id.
        public List<global::FPMXLClient.Package> V10_GetPackageList(object userGroup)
        {
            string group = userGroup == null ? null : userGroup.ToString();
            var server = Server;
            var packages = server.GetPackages().Select(ToPackage).ToList();
            var empty = new[] { string.Empty }.Concat(server.GetTeams().Select(t => t.Key)).SelectMany(team => server.GetPackageGroups(team)
                .Where(g => !packages.Any(p => string.Equals(p.TeamId ?? string.Empty, team, StringComparison.OrdinalIgnoreCase) && string.Equals(p.GroupId, g, StringComparison.OrdinalIgnoreCase)))
                .Select(g => new BPC10Package { TeamId = team, GroupId = g, PackageId = string.Empty })).ToList();
            return packages.Where(p => string.IsNullOrEmpty(group) || string.IsNullOrEmpty(p.UserGroup) || p.UserGroup == group).Concat(empty)
                .Cast<global::FPMXLClient.Package>().ToList();
        }

        public List<string> V10_GetPackageGroupList(string teamId) => Server.GetPackageGroups(teamId).ToList();

        public List<global::FPMXLClient.PackageLink> V10_GetPackageLinkList()
        {
            return Server.GetPackageLinks().Select(l => (global::FPMXLClient.PackageLink)new BPC10PackageLink
            {
                Id = (string)l.Attribute("Id"), Name = (string)l.Attribute("Name"), Description = (string)l.Attribute("Description"),
            }).ToList();
        }

        public void V10_DeletePackageLink(global::FPMXLClient.PackageLink packageLink)
        {
            Server.RemovePackageLink(packageLink.Id);
        }

        // The link and the prompts of the packages it runs.
        public global::FPMXLClient.DataManager.Data.BPC10.PackageLinkDetail V10_GetPackageLinkDetails(string packageLinkId)
        {
            var server = Server;
            var link = server.GetPackageLinks().FirstOrDefault(l => string.Equals((string)l.Attribute("Id"), packageLinkId, StringComparison.OrdinalIgnoreCase));
            var configuration = new Configuration();
            if (link != null)
                foreach (var step in link.Elements("Step"))
                    configuration.Prompts.AddRange(server.GetPackage(string.Empty, (string)step.Attribute("Group"), (string)step.Attribute("Package"))?.Elements("Prompt").Select(ToPrompt)
                        ?? Enumerable.Empty<AnswerPrompt>());
            return new global::FPMXLClient.DataManager.Data.BPC10.PackageLinkDetail
            {
                PackageLink = V10_GetPackageLinkList().FirstOrDefault(l => l.Id == (string)link?.Attribute("Id")),
                PackageConfiguration = configuration,
            };
        }

        public void V10_RunPackageLink(object packageLink, object packageConfiguration)
        {
            var status = Server.Run("Link", string.Empty, string.Empty, (packageLink as global::FPMXLClient.PackageLink)?.Id, Answers((packageConfiguration as Configuration)?.Prompts));
            global::FPMXLClient.Logging.Logger.Info(global::FPMXLClient.Logging.LoggingCategory.DataManager, "Package link run: " + (string)status.Attribute("Status"));
        }

        public void V10_CreatePackageLinkPlan(object packageLinkId, object packageConfiguration, object scheduleDetail)
        {
            Server.AddSchedule("Link", packageLinkId as string, scheduleDetail as string, Answers((packageConfiguration as Configuration)?.Prompts));
        }

        public void V10_CreatePackagePlan(global::FPMXLClient.Package package, object prompts, string scheduleDetail)
        {
            Server.AddSchedule("Package", package.GroupId + "/" + package.PackageId, scheduleDetail, Answers(prompts));
        }

        // A macro is a file of the Data Manager's Macro folders: a line per package to run, "Group/Package" then
        // ";Prompt=answer" for each answer it gives ('#' starts a comment). A file the server does not hold is refused.
        public global::FPMXLClient.Common.Macro V10_GetMacro(global::FPMXLClient.Common.BPC10FilePath path)
        {
            var text = System.Text.Encoding.UTF8.GetString(Server.ReadFile(null, global::FPMXLClient.Common.BPC10SubModule.Macro.ToString(), path.TeamId, path.SubFolder, path.FileName));
            return new global::FPMXLClient.Common.Macro { Name = path.FileName, Steps = text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")).ToList() };
        }

        // Runs the macro's packages in turn, each as RunPackage does; a package that does not succeed stops the macro.
        public void V10_RunMacro(global::FPMXLClient.Common.Macro macro)
        {
            foreach (var step in macro.Steps.Select(l => l.Split(';')))
            {
                var slash = step[0].LastIndexOf('/');
                var package = new BPC10Package { TeamId = string.Empty, GroupId = step[0].Substring(0, Math.Max(slash, 0)).Trim(), PackageId = step[0].Substring(slash + 1).Trim() };
                var configuration = new Configuration();
                V10_GetPackagePrompt(package, configuration);
                configuration.SetUpAnswers(step.Skip(1).Select(a => a.Split(new[] { '=' }, 2)).Select(a => new AnswerPrompt { Name = a[0].Trim(), Value = a.Length > 1 ? a[1].Trim() : string.Empty }).ToList());
                var status = V10_RunPackage(package, configuration.Prompts);
                if (status != "Succeeded")
                    throw new InvalidOperationException("Macro " + macro.Name + " stopped at " + step[0].Trim() + ": " + status);
            }
        }

        // The prompts of the package, each with the answer saved last or its default.
        public void V10_GetPackagePrompt(global::FPMXLClient.Package package, Configuration configuration)
        {
            configuration.Prompts.Clear();
            configuration.Prompts.AddRange(Server.GetPackage(package.TeamId, package.GroupId, package.PackageId)?.Elements("Prompt").Select(ToPrompt) ?? Enumerable.Empty<AnswerPrompt>());
        }

        // Runs the package with the answers; the run's status is kept on the server. Answers the status.
        public string V10_RunPackage(global::FPMXLClient.Package package, object prompts)
        {
            var answers = Answers(prompts);
            foreach (var answer in answers)
                global::FPMXLClient.Common.FileManager.SaveAnswer(answer.Key, answer.Value);
            var status = (string)Server.Run("Package", package.TeamId, package.GroupId, package.PackageId, answers).Attribute("Status");
            global::FPMXLClient.Logging.Logger.Info(global::FPMXLClient.Logging.LoggingCategory.DataManager, "Package " + package.GroupId + "/" + package.PackageId + " run: " + status);
            return status;
        }

        // The run statuses of packages (or of package links), newest first, as lines to show.
        public List<string> V10_GetStatusList(bool isLink, bool allUsers)
        {
            return Server.GetStatuses(isLink ? "Link" : "Package", allUsers).Select(s => string.Join("  ", (string)s.Attribute("Start"), (string)s.Attribute("User"),
                ((string)s.Attribute("Group") + "/" + (string)s.Attribute("Package")).TrimStart('/'), (string)s.Attribute("Status"),
                string.Join(", ", s.Elements("Answer").Select(a => (string)a.Attribute("Name") + "=" + a.Value)))).ToList();
        }

        public List<string> V10_GetScheduleList()
        {
            return Server.GetSchedules().Select(s => string.Join("  ", (string)s.Attribute("Kind"), (string)s.Attribute("Target"), (string)s.Attribute("User"), (string)s.Attribute("When"))).ToList();
        }

        public void V10_AddPackageGroup(string groupId, string teamId)
        {
            Server.AddPackageGroup(teamId, groupId);
        }

        public void V10_ModifyPackageGroup(string groupId, string newGroupId, string teamId)
        {
            Server.RenamePackageGroup(teamId, groupId, newGroupId);
        }

        public void V10_DeletePackageGroup(string groupId, string teamId)
        {
            Server.RemovePackageGroup(teamId, groupId);
        }

        public void V10_AddPackage(global::FPMXLClient.Package package)
        {
            Server.AddPackage(package.TeamId, package.GroupId, package.PackageId, package.PackageDesc, package.PackageType, package.FileName, package.UserGroup);
        }

        public void V10_ModifyPackage(global::FPMXLClient.Package oldPackage, global::FPMXLClient.Package newPackage)
        {
            var server = Server;
            var old = server.HeldPackage(oldPackage.TeamId, oldPackage.GroupId, oldPackage.PackageId);
            // A package renamed or moved onto another one there already is refused.
            if (server.GetPackage(newPackage.TeamId, newPackage.GroupId, newPackage.PackageId) != old)
                server.CheckFree(newPackage.TeamId, newPackage.GroupId, newPackage.PackageId);
            server.PutPackage(newPackage.TeamId, newPackage.GroupId, newPackage.PackageId, newPackage.PackageDesc, newPackage.PackageType, newPackage.FileName, newPackage.UserGroup);
            var changed = server.GetPackage(newPackage.TeamId, newPackage.GroupId, newPackage.PackageId);
            if (old != changed)
            {
                changed.Add(old.Elements("Prompt"));
                old.Remove();
            }
        }

        public void V10_DeletePackage(global::FPMXLClient.Package package)
        {
            Server.RemovePackage(package.TeamId, package.GroupId, package.PackageId);
        }

        public void V10_CopyMovePackage(global::FPMXLClient.Package origin, global::FPMXLClient.Package destination, global::FPMXLClient.DataManager.Data.Enum.CopyMoveMode mode)
        {
            var server = Server;
            var held = server.HeldPackage(origin.TeamId, origin.GroupId, origin.PackageId);
            bool move = mode == global::FPMXLClient.DataManager.Data.Enum.CopyMoveMode.Move;
            if (move && held == server.GetPackage(destination.TeamId, destination.GroupId, destination.PackageId))
                return;
            // Refuses a package there already (the origin itself for a copy), or a team or group that the server does not hold.
            V10_AddPackage(destination);
            server.GetPackage(destination.TeamId, destination.GroupId, destination.PackageId).Add(held.Elements("Prompt").Select(p => new XElement(p)));
            if (move)
                held.Remove();
        }
    }
}
