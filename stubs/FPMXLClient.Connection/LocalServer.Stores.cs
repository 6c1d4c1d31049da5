// Stand-in for the servers' other stores (see LocalServer.cs): per environment, the teams and the document folders
// (the user's own folder, the team folders, the reports and input forms libraries, the root), the Data Manager
// (package groups, packages with their prompts, package links, schedules, run statuses), the comments kept on a set of
// members, the journals, the book templates and distribution lists. They start from the data file (LocalServer.xml) and
// are kept in memory; what the add-in changes lives as long as the process. A client reaches them through a connection
// logged on to the server (Through), which names the environment and the user.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace FPMXLClient.Connection
{
    public sealed partial class LocalServer
    {
        // The stores of the environment the connection is logged on to, for its user; refused when it is not connected.
        public static Store Through(object connection)
        {
            var impl = connection as ConnectionImpl;
            var environment = impl?.LiveAppSetName;
            if (environment == null)
                throw new InvalidConnectionException("Not connected to the server.");
            return new Store(Instance.GetEnvironment(environment), impl.UserName, impl.GetActiveApplicationName());
        }

        public sealed partial class Store
        {
            private readonly XElement _environment;

            internal Store(XElement environment, string user, string model)
            {
                _environment = environment;
                User = user;
                Model = model;
            }

            public string User { get; }
            public string Model { get; }

            private XElement Part(string name)
            {
                var part = _environment.Element(name);
                if (part == null)
                    _environment.Add(part = new XElement(name));
                return part;
            }

            private static bool Same(string a, string b) => string.Equals(a ?? string.Empty, b ?? string.Empty, StringComparison.OrdinalIgnoreCase);

            // A folder path is the same whichever separator the client's platform joins it with.
            private static bool SameFolder(string a, string b) => Same(a?.Replace('/', '\\'), b?.Replace('/', '\\'));

            private static string NextId(IEnumerable<XElement> items) =>
                ((items.Select(i => int.TryParse((string)i.Attribute("Id"), out var n) ? n : 0).DefaultIfEmpty(0).Max()) + 1).ToString(CultureInfo.InvariantCulture);

            // ---- Teams and documents -------------------------------------------------------------------------------

            // The teams of the environment (id, description); the user's own folder is the team with no id.
            public IList<KeyValuePair<string, string>> GetTeams() =>
                Part("Teams").Elements("Team").Select(t => new KeyValuePair<string, string>((string)t.Attribute("Id"), (string)t.Attribute("Description"))).ToList();

            // A file is kept under its sub-module (Reports, InputSchedules, Document for the root, DataManagementFile, ...),
            // its team ("" for the user's own folder, which only its owner sees; there, a file of no owner is everyone's),
            // its folder and its name.
            private IEnumerable<XElement> Files(string subModule, string team) =>
                Part("Documents").Elements("File").Where(f => Same((string)f.Attribute("SubModule"), subModule) && Same((string)f.Attribute("Team"), team)
                    && (!string.IsNullOrEmpty(team) || f.Attribute("Owner") == null || Same((string)f.Attribute("Owner"), User)));

            public IList<string> GetFolders(string subModule, string team) =>
                Files(subModule, team).Select(f => (string)f.Attribute("Folder") ?? string.Empty).Concat(new[] { string.Empty })
                    .Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(f => f, StringComparer.OrdinalIgnoreCase).ToList();

            // The files of a folder: (resource id, name).
            public IList<KeyValuePair<string, string>> GetFiles(string subModule, string team, string folder) =>
                Files(subModule, team).Where(f => SameFolder((string)f.Attribute("Folder"), folder))
                    .Select(f => new KeyValuePair<string, string>((string)f.Attribute("Id"), (string)f.Attribute("Name"))).ToList();

            private XElement FindFile(string resourceId, string subModule, string team, string folder, string name) =>
                !string.IsNullOrEmpty(resourceId)
                    ? Part("Documents").Elements("File").FirstOrDefault(f => Same((string)f.Attribute("Id"), resourceId))
                    : Files(subModule, team).FirstOrDefault(f => SameFolder((string)f.Attribute("Folder"), folder) && Same((string)f.Attribute("Name"), name));

            // The content of a file; a file the store does not hold is refused.
            public byte[] ReadFile(string resourceId, string subModule, string team, string folder, string name)
            {
                var file = FindFile(resourceId, subModule, team, folder, name)
                    ?? throw new FileNotFoundException("The server has no file " + Path.Combine(subModule ?? string.Empty, team ?? string.Empty, folder ?? string.Empty, name ?? resourceId ?? string.Empty) + ".");
                if ((string)file.Attribute("Encoding") == "base64")
                    return Convert.FromBase64String(file.Value);
                if (file.Elements("Sheet").Any())
                    return BuildWorkbook(file);
                return Encoding.UTF8.GetBytes(file.Value);
            }

            // Creates the file, or replaces its content; answers its resource id.
            public string WriteFile(string module, string subModule, string team, string folder, string name, byte[] content)
            {
                var file = FindFile(null, subModule, team, folder, name);
                if (file == null)
                {
                    var documents = Part("Documents");
                    documents.Add(file = new XElement("File", new XAttribute("Id", NextId(documents.Elements("File"))), new XAttribute("Module", module ?? string.Empty),
                        new XAttribute("SubModule", subModule ?? string.Empty), new XAttribute("Team", team ?? string.Empty), new XAttribute("Folder", folder ?? string.Empty),
                        new XAttribute("Name", name)));
                    if (string.IsNullOrEmpty(team))
                        file.SetAttributeValue("Owner", User);
                }
                file.SetAttributeValue("Encoding", "base64");
                file.SetAttributeValue("Modified", DateTime.UtcNow.ToString("s", CultureInfo.InvariantCulture));
                file.SetAttributeValue("ModifiedBy", User);
                file.ReplaceNodes(Convert.ToBase64String(content ?? new byte[0]));
                return (string)file.Attribute("Id");
            }

            // A workbook the data file describes by its cells (<Sheet Name><Cell Ref>value or =formula</Cell></Sheet>), as .xlsx bytes.
            private static byte[] BuildWorkbook(XElement file)
            {
                using (var workbook = new ClosedXML.Excel.XLWorkbook())
                using (var stream = new MemoryStream())
                {
                    foreach (var sheet in file.Elements("Sheet"))
                    {
                        var worksheet = workbook.AddWorksheet((string)sheet.Attribute("Name"));
                        foreach (var cell in sheet.Elements("Cell"))
                        {
                            if (cell.Value.StartsWith("="))
                                worksheet.Cell((string)cell.Attribute("Ref")).FormulaA1 = cell.Value.Substring(1);
                            else if (double.TryParse(cell.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
                                worksheet.Cell((string)cell.Attribute("Ref")).Value = number;
                            else
                                worksheet.Cell((string)cell.Attribute("Ref")).Value = cell.Value;
                        }
                    }
                    workbook.SaveAs(stream);
                    return stream.ToArray();
                }
            }

            // ---- Data Manager --------------------------------------------------------------------------------------

            public IList<XElement> GetPackages() => Part("DataManager").Elements("Package").ToList();

            public XElement GetPackage(string team, string group, string packageId) =>
                Part("DataManager").Elements("Package").FirstOrDefault(p => Same((string)p.Attribute("Team"), team) && Same((string)p.Attribute("Group"), group) && Same((string)p.Attribute("Id"), packageId));

            public IList<string> GetPackageGroups(string team) =>
                Part("DataManager").Elements("Group").Where(g => Same((string)g.Attribute("Team"), team)).Select(g => (string)g.Attribute("Id"))
                    .Concat(Part("DataManager").Elements("Package").Where(p => Same((string)p.Attribute("Team"), team)).Select(p => (string)p.Attribute("Group")))
                    .Distinct(StringComparer.OrdinalIgnoreCase).ToList();

            // A team, group or package that the store does not hold is refused with a message.
            private void Refuse(bool held, string what)
            {
                if (!held)
                    throw new ArgumentException("The server has no " + what + ".");
            }

            private void CheckTeam(string team) => Refuse(string.IsNullOrEmpty(team) || GetTeams().Any(t => Same(t.Key, team)), "team " + team);

            private void CheckGroup(string team, string group) => Refuse(GetPackageGroups(team).Contains(group, StringComparer.OrdinalIgnoreCase), "package group " + group + " in team '" + team + "'");

            public void AddPackageGroup(string team, string group)
            {
                CheckTeam(team);
                if (GetPackageGroups(team).Contains(group, StringComparer.OrdinalIgnoreCase))
                    throw new ArgumentException("The package group " + group + " exists already.");
                Part("DataManager").Add(new XElement("Group", new XAttribute("Team", team ?? string.Empty), new XAttribute("Id", group)));
            }

            // Renames a group that the store holds; a name that another group of the team has already is refused.
            public void RenamePackageGroup(string team, string group, string newGroup)
            {
                CheckGroup(team, group);
                if (!Same(group, newGroup) && GetPackageGroups(team).Contains(newGroup, StringComparer.OrdinalIgnoreCase))
                    throw new ArgumentException("The package group " + newGroup + " exists already.");
                foreach (var item in Part("DataManager").Elements().Where(e => (e.Name == "Group" || e.Name == "Package") && Same((string)e.Attribute("Team"), team)))
                    if (Same((string)item.Attribute(item.Name == "Group" ? "Id" : "Group"), group))
                        item.SetAttributeValue(item.Name == "Group" ? "Id" : "Group", newGroup);
            }

            public void RemovePackageGroup(string team, string group)
            {
                CheckGroup(team, group);
                Part("DataManager").Elements().Where(e => (e.Name == "Group" || e.Name == "Package") && Same((string)e.Attribute("Team"), team)
                    && Same((string)e.Attribute(e.Name == "Group" ? "Id" : "Group"), group)).Remove();
            }

            // Refuses a package of the same team, group and id there already.
            public void CheckFree(string team, string group, string packageId)
            {
                if (GetPackage(team, group, packageId) != null)
                    throw new ArgumentException("The package " + group + "/" + packageId + " exists already.");
            }

            // Adds a package to a group that the store holds; one of the same team, group and id there already is refused.
            public void AddPackage(string team, string group, string packageId, string description, string type, string file, string userGroup)
            {
                CheckFree(team, group, packageId);
                PutPackage(team, group, packageId, description, type, file, userGroup);
            }

            // Adds the package to a group that the store holds, or replaces the one of the same team, group and id (its prompts are kept).
            public void PutPackage(string team, string group, string packageId, string description, string type, string file, string userGroup)
            {
                CheckTeam(team);
                CheckGroup(team, group);
                var package = GetPackage(team, group, packageId);
                if (package == null)
                    Part("DataManager").Add(package = new XElement("Package"));
                package.SetAttributeValue("Team", team ?? string.Empty);
                package.SetAttributeValue("Group", group);
                package.SetAttributeValue("Id", packageId);
                package.SetAttributeValue("Description", description);
                package.SetAttributeValue("Type", type);
                package.SetAttributeValue("File", file);
                package.SetAttributeValue("UserGroup", userGroup);
            }

            // The package, refused when the store does not hold it.
            public XElement HeldPackage(string team, string group, string packageId)
            {
                var package = GetPackage(team, group, packageId);
                Refuse(package != null, "package " + group + "/" + packageId);
                return package;
            }

            public void RemovePackage(string team, string group, string packageId) => HeldPackage(team, group, packageId).Remove();

            public IList<XElement> GetPackageLinks() => Part("DataManager").Elements("PackageLink").ToList();

            public void RemovePackageLink(string linkId) => GetPackageLinks().Where(l => Same((string)l.Attribute("Id"), linkId)).Remove();

            public IList<XElement> GetSchedules() => Part("DataManager").Elements("Schedule").ToList();

            public void AddSchedule(string kind, string target, string when, IEnumerable<KeyValuePair<string, string>> answers)
            {
                var schedules = Part("DataManager");
                schedules.Add(new XElement("Schedule", new XAttribute("Id", NextId(schedules.Elements("Schedule"))), new XAttribute("Kind", kind), new XAttribute("Target", target),
                    new XAttribute("User", User ?? string.Empty), new XAttribute("When", when ?? string.Empty),
                    answers.Select(a => new XElement("Answer", new XAttribute("Name", a.Key), a.Value))));
            }

            // Runs a package (or a package link, kind "Link", whose prompts are those of its step packages) with the answers
            // to its prompts: a prompt left without an answer and with no default fails the run, as does a link's step whose
            // package the server no longer holds (renamed or removed). Every run adds a status; answers the status.
            public XElement Run(string kind, string team, string group, string target, IDictionary<string, string> answers)
            {
                var dataManager = Part("DataManager");
                var package = kind == "Link"
                    ? dataManager.Elements("PackageLink").FirstOrDefault(l => Same((string)l.Attribute("Id"), target))
                    : GetPackage(team, group, target);
                var prompts = package == null ? Enumerable.Empty<XElement>() : kind != "Link" ? package.Elements("Prompt")
                    : package.Elements("Step").SelectMany(s => GetPackage(string.Empty, (string)s.Attribute("Group"), (string)s.Attribute("Package"))?.Elements("Prompt") ?? Enumerable.Empty<XElement>());
                var missing = prompts.Where(p => (!answers.TryGetValue((string)p.Attribute("Name"), out var value) || string.IsNullOrEmpty(value)) && string.IsNullOrEmpty((string)p.Attribute("Default")))
                    .Select(p => (string)p.Attribute("Name")).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
                var lost = package == null || kind != "Link" ? new List<string>() : package.Elements("Step")
                    .Where(s => GetPackage(string.Empty, (string)s.Attribute("Group"), (string)s.Attribute("Package")) == null)
                    .Select(s => (string)s.Attribute("Group") + "/" + (string)s.Attribute("Package")).ToList();
                var now = DateTime.UtcNow.ToString("s", CultureInfo.InvariantCulture);
                var status = new XElement("Status", new XAttribute("Id", NextId(dataManager.Elements("Status"))), new XAttribute("Kind", kind ?? "Package"),
                    new XAttribute("Team", team ?? string.Empty), new XAttribute("Group", group ?? string.Empty), new XAttribute("Package", target ?? string.Empty),
                    new XAttribute("User", User ?? string.Empty), new XAttribute("Start", now), new XAttribute("End", now),
                    new XAttribute("Status", package == null ? "Failed: no such package" : lost.Count > 0 ? "Failed: no such package " + string.Join(", ", lost) : missing.Count > 0 ? "Failed: no answer to " + string.Join(", ", missing) : "Succeeded"),
                    answers.Select(a => new XElement("Answer", new XAttribute("Name", a.Key), a.Value)));
                dataManager.Add(status);
                return status;
            }

            // The run statuses, newest first; those of the user only unless all users are asked for.
            public IList<XElement> GetStatuses(string kind, bool allUsers) =>
                Part("DataManager").Elements("Status").Where(s => Same((string)s.Attribute("Kind"), kind) && (allUsers || Same((string)s.Attribute("User"), User)))
                    .Reverse().ToList();

            // ---- Comments ------------------------------------------------------------------------------------------

            // Keeps a comment on a set of members (dimension -> member id) of the model; answers its id.
            public string AddComment(string model, IDictionary<string, string> members, string text, int priority, string keywords)
            {
                var comments = Part("Comments");
                var id = NextId(comments.Elements("Comment"));
                comments.Add(new XElement("Comment", new XAttribute("Id", id), new XAttribute("Model", model ?? Model ?? string.Empty), new XAttribute("User", User ?? string.Empty),
                    new XAttribute("Date", DateTime.UtcNow.ToString("s", CultureInfo.InvariantCulture)), new XAttribute("Priority", priority),
                    new XAttribute("Keywords", keywords ?? string.Empty),
                    members.Select(m => new XElement("Member", new XAttribute("Dimension", m.Key), new XAttribute("Id", m.Value))), new XElement("Text", text)));
                return id;
            }

            // The comments of the model kept on members that include every member asked for and whose text or keywords hold the
            // words asked for (none: all).
            public IList<XElement> FindComments(string model, IDictionary<string, string> members, string words) =>
                Part("Comments").Elements("Comment").Where(c => Same((string)c.Attribute("Model"), model ?? Model)
                    && (members ?? new Dictionary<string, string>()).All(m => c.Elements("Member").Any(e => Same((string)e.Attribute("Dimension"), m.Key) && Same((string)e.Attribute("Id"), m.Value)))
                    && (string.IsNullOrEmpty(words) || ((string)c.Element("Text") + " " + (string)c.Attribute("Keywords")).IndexOf(words, StringComparison.OrdinalIgnoreCase) >= 0))
                    .ToList();

            // ---- Journals ------------------------------------------------------------------------------------------

            // The journals of the model whose lines all lie in the context given (dimension -> member id: the member or one
            // below it; a dimension a line does not name is no restriction).
            public IList<XElement> FindJournals(string model, IDictionary<string, string> context) =>
                Part("Journals").Elements("Journal").Where(j => Same((string)j.Attribute("Model"), model ?? Model)
                    && j.Elements("Line").All(l => (context ?? new Dictionary<string, string>()).All(c => l.Attribute(c.Key) == null || string.IsNullOrEmpty(c.Value) || IsUnder(model ?? Model, c.Key, (string)l.Attribute(c.Key), c.Value))))
                    .ToList();

            // Whether the member is the ancestor given or lies below it in a hierarchy of the model's dimension.
            private bool IsUnder(string model, string dimension, string member, string ancestor) =>
                Same(member, ancestor) || _environment.Elements("Model").Where(m => Same((string)m.Attribute("Name"), model)).Elements("Dimension").Where(d => Same((string)d.Attribute("Name"), dimension))
                    .Descendants("Member").Where(m => Same((string)m.Attribute("Id"), ancestor)).Descendants("Member").Any(m => Same((string)m.Attribute("Id"), member));

            // ---- What a publication names: documents, users, members ---------------------------------------------

            public bool HasDocument(string name) => Part("Documents").Elements("File").Any(f => Same((string)f.Attribute("Name"), name) && (!string.IsNullOrEmpty((string)f.Attribute("Team")) || Same((string)f.Attribute("Owner"), User)));

            public bool IsUser(string name) => _environment.Parent?.Element("Users")?.Elements("User").Any(u => Same((string)u.Attribute("Name"), name)) == true;

            public IList<string> GetDimensions() => ModelElement()?.Elements("Dimension").Select(d => (string)d.Attribute("Name")).ToList() ?? new List<string>();

            public bool HasMember(string dimension, string member) =>
                ModelElement()?.Elements("Dimension").Where(d => Same((string)d.Attribute("Name"), dimension)).Descendants("Member").Any(m => Same((string)m.Attribute("Id"), member)) == true;

            // The ids of the dimension's members, top down.
            public IList<string> GetMembers(string dimension) =>
                ModelElement()?.Elements("Dimension").Where(d => Same((string)d.Attribute("Name"), dimension)).Descendants("Member").Select(m => (string)m.Attribute("Id")).Distinct(StringComparer.OrdinalIgnoreCase).ToList() ?? new List<string>();

            private XElement ModelElement() => _environment.Elements("Model").FirstOrDefault(m => Same((string)m.Attribute("Name"), Model));

            // ---- Books ---------------------------------------------------------------------------------------------

            // The book templates (kind "Book") or distribution lists (kind "DistributionList"), by name.
            public IList<string> GetPublications(string kind) => Part("Books").Elements(kind).Select(b => (string)b.Attribute("Name")).ToList();

            public byte[] ReadPublication(string kind, string name)
            {
                var publication = Part("Books").Elements(kind).FirstOrDefault(b => Same((string)b.Attribute("Name"), name))
                    ?? throw new FileNotFoundException("The server has no " + kind + " " + name + ".");
                if ((string)publication.Attribute("Encoding") == "base64")
                    return Convert.FromBase64String(publication.Value);
                return BuildWorkbook(publication);
            }

            // A book published: what it covers (its reports and members), kept with who published it and when.
            public void RecordPublication(string name, IEnumerable<string> contents)
            {
                Part("Books").Add(new XElement("Published", new XAttribute("Name", name), new XAttribute("User", User ?? string.Empty),
                    new XAttribute("Date", DateTime.UtcNow.ToString("s", CultureInfo.InvariantCulture)), contents.Select(c => new XElement("Item", c))));
            }

            // The sections of the book last published under that name; null when none was.
            public IList<string> GetPublishedSections(string name) =>
                Part("Books").Elements("Published").LastOrDefault(p => Same((string)p.Attribute("Name"), name))?.Elements("Item").Select(i => i.Value).ToList();

            // Puts a copy of a workbook in a recipient's own Distribution folder, marked as distributed by the user.
            public void Distribute(string recipient, string name, byte[] content)
            {
                var documents = Part("Documents");
                documents.Elements("File").Where(f => Same((string)f.Attribute("Owner"), recipient) && Same((string)f.Attribute("Folder"), "Distribution") && Same((string)f.Attribute("Name"), name)).Remove();
                documents.Add(new XElement("File", new XAttribute("Id", NextId(documents.Elements("File"))), new XAttribute("Module", "Outlook"), new XAttribute("SubModule", "Document"),
                    new XAttribute("Team", string.Empty), new XAttribute("Owner", recipient), new XAttribute("Folder", "Distribution"), new XAttribute("Name", name),
                    new XAttribute("DistributedBy", User ?? string.Empty), new XAttribute("Encoding", "base64"), Convert.ToBase64String(content)));
            }

            // The copies the user distributed: (resource id, "recipient: name").
            public IList<KeyValuePair<string, string>> GetDistributed() => Part("Documents").Elements("File").Where(f => Same((string)f.Attribute("DistributedBy"), User))
                .Select(f => new KeyValuePair<string, string>((string)f.Attribute("Id"), (string)f.Attribute("Owner") + ": " + (string)f.Attribute("Name"))).ToList();

            // The rows of a publication's first sheet, cell texts from column A to its last used one.
            public IList<string[]> ReadPublicationRows(string kind, string name)
            {
                using (var workbook = new ClosedXML.Excel.XLWorkbook(new MemoryStream(ReadPublication(kind, name))))
                {
                    var sheet = workbook.Worksheets.First();
                    int columns = sheet.LastColumnUsed()?.ColumnNumber() ?? 0;
                    return sheet.RowsUsed().Select(r => Enumerable.Range(1, columns).Select(c => r.Cell(c).GetString()).ToArray()).ToList();
                }
            }

            public void WritePublication(string kind, string name, byte[] content)
            {
                var books = Part("Books");
                var publication = books.Elements(kind).FirstOrDefault(b => Same((string)b.Attribute("Name"), name));
                if (publication == null)
                    books.Add(publication = new XElement(kind, new XAttribute("Name", name)));
                publication.SetAttributeValue("Encoding", "base64");
                publication.SetAttributeValue("ModifiedBy", User);
                publication.ReplaceNodes(Convert.ToBase64String(content));
            }
        }
    }
}
