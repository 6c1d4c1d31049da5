// Stand-in for the servers behind the connections (the planning and consolidation server, the BI platform, HANA/BW),
// which cannot be had here: a local replacement that answers from the sample model shipped with the stand-in
// (LocalServer.xml, embedded in the assembly). It checks a user and a password against the users of the model
// and answers the environments, models, dimensions, hierarchies, members and data values it holds. No network.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using FPMXLClient.Common;

namespace FPMXLClient.Connection
{
    public sealed partial class LocalServer
    {
        private static LocalServer _instance;
        private readonly XElement _root;

        private LocalServer(XElement root)
        {
            _root = root;
        }

        // The server answering from the shipped sample model.
        public static LocalServer Instance => _instance ?? (_instance = new LocalServer(XElement.Parse(ReadShippedModel())));

        // A server answering from another model (for tests).
        public static LocalServer FromXml(string xml) => new LocalServer(XElement.Parse(xml));

        // LocalServer.xml, embedded as it is (the compile takes it as an input, so a change to it is always built in).
        private const string ModelResourceName = "FPMXLClient.Connection.LocalServer.xml";

        private static string ReadShippedModel()
        {
            var assembly = typeof(LocalServer).Assembly;
            using (var stream = assembly.GetManifestResourceStream(ModelResourceName)
                ?? throw new InvalidOperationException("The local server's model (" + ModelResourceName + ") is not in " + assembly.GetName().Name))
            using (var reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }

        public static string HashPassword(string user, string password)
        {
            using (var sha = SHA256.Create())
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes((user ?? string.Empty).ToLowerInvariant() + ":" + (password ?? string.Empty))).Select(b => b.ToString("x2")));
        }

        // Checks the user and the password; a user the model does not list, or a wrong password, is refused with UnauthorizedException.
        public string Logon(string user, string password)
        {
            var known = _root.Element("Users")?.Elements("User")
                .FirstOrDefault(u => string.Equals((string)u.Attribute("Name"), user, StringComparison.OrdinalIgnoreCase));
            if (string.IsNullOrEmpty(user) || known == null || !string.Equals((string)known.Attribute("PasswordSha256"), HashPassword(user, password), StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedException("Logon failed: the user name or the password is not valid.");
            return (string)known.Attribute("Name");
        }

        public IList<string> GetEnvironmentNames() => _root.Elements("Environment").Select(e => (string)e.Attribute("Name")).ToList();

        // The environment of that name, else the first one when none is named; an unknown name is refused.
        public XElement GetEnvironment(string name)
        {
            var environment = string.IsNullOrEmpty(name)
                ? _root.Elements("Environment").FirstOrDefault()
                : _root.Elements("Environment").FirstOrDefault(e => string.Equals((string)e.Attribute("Name"), name, StringComparison.OrdinalIgnoreCase));
            return environment ?? throw new InvalidConnectionException("The server has no environment " + name + ".");
        }

        public IList<string> GetModelNames(string environment) => GetEnvironment(environment).Elements("Model").Select(m => (string)m.Attribute("Name")).ToList();

        public XElement GetModel(string environment, string model)
        {
            return GetEnvironment(environment).Elements("Model")
                .FirstOrDefault(m => string.Equals((string)m.Attribute("Name"), model, StringComparison.OrdinalIgnoreCase));
        }

        // The value of a member of each dimension (dimension name -> member id): the sum of the values stored under them, a
        // parent member standing for itself and its descendants in the model (LocalServer.Drill.cs); null when the model keeps none.
        // A restriction (a query's variable: dimension name -> member id) keeps only what lies under its member.
        public decimal? GetValue(string environment, string model, IDictionary<string, string> members, IDictionary<string, string> restrictions = null)
        {
            var dimensions = GetModel(environment, model)?.Elements("Dimension").ToList() ?? new List<XElement>();
            var ids = members.ToDictionary(p => p.Key, p => SelfAndDescendants(dimensions, p.Key, p.Value), StringComparer.OrdinalIgnoreCase);
            foreach (var restriction in restrictions ?? new Dictionary<string, string>())
            {
                var allowed = SelfAndDescendants(dimensions, restriction.Key, restriction.Value);
                if (ids.TryGetValue(restriction.Key, out var named))
                    allowed.IntersectWith(named);
                ids[restriction.Key] = allowed;
            }
            return SumValues(environment, model, ids);
        }

        // The id of a member and the ids of the members under it in the hierarchies of its dimension.
        private static ISet<string> SelfAndDescendants(IEnumerable<XElement> dimensions, string dimension, string id)
        {
            var ids = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { id };
            ids.UnionWith(dimensions.Where(d => string.Equals((string)d.Attribute("Name"), dimension, StringComparison.OrdinalIgnoreCase))
                .Descendants("Member").Where(m => string.Equals((string)m.Attribute("Id"), id, StringComparison.OrdinalIgnoreCase))
                .Descendants("Member").Select(m => (string)m.Attribute("Id")));
            return ids;
        }

        // Builds the OLAP model of a model of the server: its dimensions, their hierarchies and members (for a connection to the
        // planning server, its application).
        public global::FPMXLClient.OlapUtilities.OlapApplication BuildApplication(string environment, string model, bool planningServer = false)
        {
            var element = GetModel(environment, model) ?? throw new InvalidApplicationException("The environment " + environment + " has no model " + model + ".");
            var application = planningServer
                ? new BPC10Application((string)element.Attribute("Name"), environment, (string)element.Attribute("Name"), (string)element.Attribute("Description"))
                : new global::FPMXLClient.OlapUtilities.OlapApplication((string)element.Attribute("Name"), environment, (string)element.Attribute("Name"), (string)element.Attribute("Description"));
            application.IsBpcApplication = true;
            foreach (var dimensionElement in element.Elements("Dimension"))
            {
                var dimension = new global::FPMXLClient.OlapUtilities.Dimension
                {
                    ID = (string)dimensionElement.Attribute("Name"),
                    Caption = (string)dimensionElement.Attribute("Description") ?? (string)dimensionElement.Attribute("Name"),
                    Code = (string)dimensionElement.Attribute("Name"),
                    DimensionType = (string)dimensionElement.Attribute("Type"),
                };
                foreach (var hierarchyElement in dimensionElement.Elements("Hierarchy"))
                {
                    var hierarchy = new global::FPMXLClient.OlapUtilities.Hierarchy
                    {
                        ID = dimension.ID + "." + (string)hierarchyElement.Attribute("Name"),
                        Caption = (string)hierarchyElement.Attribute("Name"),
                        Code = (string)hierarchyElement.Attribute("Name"),
                        IsPhysical = true,
                        Parent = dimension,
                    };
                    foreach (var memberElement in hierarchyElement.Elements("Member"))
                        AddMembers(memberElement, hierarchy, dimension, null, 0);
                    hierarchy.DefaultMember = hierarchy.Members.FirstOrDefault();
                    dimension.AddChild(hierarchy);
                }
                dimension.DefaultHierarchy = dimension.Hierarchies.FirstOrDefault();
                dimension.DisplayProperties = dimension.ModelProperties();
                application.AddDimension(dimension);
            }
            return application;
        }

        private static void AddMembers(XElement element, global::FPMXLClient.OlapUtilities.Hierarchy hierarchy, global::FPMXLClient.OlapUtilities.Dimension dimension, global::FPMXLClient.OlapUtilities.Member parent, int level)
        {
            var id = (string)element.Attribute("Id");
            var member = new global::FPMXLClient.OlapUtilities.Member
            {
                ID = "[" + dimension.ID + "].[" + hierarchy.Code + "].[" + id + "]",
                Code = id,
                Caption = (string)element.Attribute("Description") ?? id,
                Description = (string)element.Attribute("Description"),
                Dimension = dimension,
                Hierarchy = hierarchy,
                Parent = parent,
                LevelNum = level,
                AccountType = (string)element.Attribute("Type"),
            };
            hierarchy.Members.Add(member);
            foreach (var child in element.Elements("Member"))
                AddMembers(child, hierarchy, dimension, member, level + 1);
        }
    }
}
