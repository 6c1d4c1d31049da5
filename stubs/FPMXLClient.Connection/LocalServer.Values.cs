// Stand-in for the planning server's data (see LocalServer.cs): the values kept per model and member tuple (element Data
// of a model in LocalServer.xml) as the add-in writes them, and what a connection reads and writes through them. A value
// is kept under the members of each dimension of the model that the tuple names; writing no value takes it away. A
// Firefly connection (a BW query) writes into its planning session first (FireflyConnection.session.cs), which a save
// commits to the server, and reads only what its query's variables restrict it to. What is written lives in memory as long as the process.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace FPMXLClient.Connection
{
    public sealed partial class LocalServer
    {
        // Keeps the value under the members of the model's dimensions (dimension name -> member id); null takes it away. The
        // server keeps values under base members only (a parent reads the sum of those under it): a parent member is refused.
        public void SetValue(string environment, string model, IDictionary<string, string> members, decimal? value)
        {
            var element = GetModel(environment, model) ?? throw new InvalidApplicationException("The environment " + environment + " has no model " + model + ".");
            var keys = element.Elements("Dimension").Select(d => (string)d.Attribute("Name")).Where(members.ContainsKey).ToList();
            var parent = keys.FirstOrDefault(k => SelfAndDescendants(element.Elements("Dimension"), k, members[k]).Count > 1);
            if (parent != null)
                throw new global::FPMXLClient.Common.FPMXLClientException(members[parent] + " is a parent member of " + parent + ": the server takes values for base members only.");
            var data = element.Element("Data");
            if (data == null)
                element.Add(data = new XElement("Data"));
            var match = data.Elements("Value").FirstOrDefault(v => v.Attributes().Count() == keys.Count &&
                keys.All(k => string.Equals((string)v.Attribute(k), members[k], StringComparison.OrdinalIgnoreCase)));
            if (value == null)
            {
                match?.Remove();
                return;
            }
            if (match == null)
                data.Add(match = new XElement("Value", keys.Select(k => new XAttribute(k, members[k]))));
            match.Value = value.Value.ToString(CultureInfo.InvariantCulture);
        }

        // The model of the environment that an application of a connection reads: the model of that name, else the model
        // of the query of that name.
        public string GetModelOf(string environment, string application)
        {
            if (GetModel(environment, application) != null)
                return application;
            return (string)GetQuery(environment, application)?.Attribute("Model");
        }

        // The members of a tuple as the server keys its values: dimension name -> member id.
        public static IDictionary<string, string> MembersOf(IEnumerable<global::FPMXLClient.OlapUtilities.Member> tuple)
        {
            var members = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var member in tuple.Where(m => m?.Dimension != null))
                members[member.Dimension.ID] = member.Code;
            return members;
        }

        private static string EnvironmentOf(global::FPMXLClient.Common.ConnectionDescriptor descriptor) =>
            descriptor.GetProperty(global::FPMXLClient.Common.ConnectionProperty.AppSetName) ?? descriptor.GetProperty(global::FPMXLClient.Common.ConnectionProperty.Environment);

        // The value of the tuple as the open connection with that descriptor reads it (ConnectionImpl.ForData: refused when it is
        // not open or logged on, or its session timed out): what its planning session holds, else the server's.
        public static decimal? ReadValue(global::FPMXLClient.Common.ConnectionDescriptor descriptor, IDictionary<string, string> members)
        {
            var environment = EnvironmentOf(descriptor);
            var model = Instance.GetModelOf(environment, descriptor.GetApplicationName());
            if (model == null)
                return null;
            var firefly = ConnectionImpl.ForData(descriptor) as FireflyConnection;
            if (firefly != null && firefly.TryGetSessionValue(model, members, out var pending))
                return pending;
            return Instance.GetValue(environment, model, members, firefly?.VariableRestrictions(descriptor.GetApplicationName()));
        }

        // Writes the value of the tuple through the open connection with that descriptor (refused as a read is): into its
        // planning session when it has one (a BW query), else to the server. Answers the model written to.
        public static string WriteValue(global::FPMXLClient.Common.ConnectionDescriptor descriptor, IDictionary<string, string> members, decimal? value)
        {
            var environment = EnvironmentOf(descriptor);
            var model = Instance.GetModelOf(environment, descriptor.GetApplicationName())
                ?? throw new InvalidApplicationException("The environment " + environment + " has no model " + descriptor.GetApplicationName() + ".");
            if (ConnectionImpl.ForData(descriptor) is FireflyConnection firefly)
                firefly.SetSessionValue(environment, model, members, value);
            else
                Instance.SetValue(environment, model, members, value);
            return model;
        }
    }
}
