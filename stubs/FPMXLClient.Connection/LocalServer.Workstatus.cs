// Stand-in for the planning server's work status and validation rules (see LocalServer.cs). A model with work status
// names its work status dimensions and the states a context can be given (element Workstatus of the environment in
// LocalServer.xml); the state given to a context (a member of each of those dimensions) is kept with who gave it and
// when (element Given of the context), in memory as long as the process. A validation rule (element ValidationRule) bounds the values of a member.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace FPMXLClient.Connection
{
    public sealed partial class LocalServer
    {
        private XElement WorkstatusOf(string environment, string model) =>
            GetEnvironment(environment).Elements("Workstatus").FirstOrDefault(w => string.Equals((string)w.Attribute("Model"), model, StringComparison.OrdinalIgnoreCase));

        // The work status dimensions of the model; empty when it has no work status.
        public IList<string> GetWorkstatusDimensions(string environment, string model) =>
            ((string)WorkstatusOf(environment, model)?.Attribute("Dimensions") ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();

        // The states a context of the model can be given.
        public IList<string> GetWorkstatusStates(string environment, string model) =>
            WorkstatusOf(environment, model)?.Elements("State").Select(s => (string)s.Attribute("Name")).ToList() ?? new List<string>();

        // The state of the context (work status dimension -> member id), who gave it and when; null when it was given none.
        public Tuple<string, string, DateTime> GetWorkstatus(string environment, string model, IDictionary<string, string> context)
        {
            var kept = FindContext(environment, model, context)?.Element("Given");
            return kept == null ? null : Tuple.Create((string)kept.Attribute("State"), (string)kept.Attribute("User"), DateTime.Parse((string)kept.Attribute("Time"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind));
        }

        private XElement FindContext(string environment, string model, IDictionary<string, string> context)
        {
            var dimensions = GetWorkstatusDimensions(environment, model);
            return WorkstatusOf(environment, model)?.Elements("Context").FirstOrDefault(c =>
                dimensions.All(d => context.TryGetValue(d, out var id) && string.Equals((string)c.Attribute(d), id, StringComparison.OrdinalIgnoreCase)));
        }

        // Gives the context a state of the model; a state the model does not list is refused.
        public void SetWorkstatus(string environment, string model, IDictionary<string, string> context, string state, string user)
        {
            if (!GetWorkstatusStates(environment, model).Contains(state, StringComparer.OrdinalIgnoreCase))
                throw new InvalidOperationException("The model " + model + " has no work state " + state + ".");
            var kept = FindContext(environment, model, context);
            if (kept == null)
                WorkstatusOf(environment, model).Add(kept = new XElement("Context", GetWorkstatusDimensions(environment, model).Select(d => new XAttribute(d, context[d]))));
            kept.SetElementValue("Given", null);
            kept.Add(new XElement("Given", new XAttribute("State", state), new XAttribute("User", user ?? string.Empty), new XAttribute("Time", DateTime.Now.ToString("o", CultureInfo.InvariantCulture))));
        }

        // The validation rules of the model that the tuple's members fall under: each one's description when the value breaks it.
        public IList<string> CheckValidationRules(string environment, string model, IDictionary<string, string> members, decimal value) =>
            GetEnvironment(environment).Elements("ValidationRule")
                .Where(r => string.Equals((string)r.Attribute("Model"), model, StringComparison.OrdinalIgnoreCase)
                    && members.TryGetValue((string)r.Attribute("Dimension"), out var id) && string.Equals(id, (string)r.Attribute("Member"), StringComparison.OrdinalIgnoreCase)
                    && (value < ((decimal?)r.Attribute("Min") ?? decimal.MinValue) || value > ((decimal?)r.Attribute("Max") ?? decimal.MaxValue)))
                .Select(r => (string)r.Attribute("Description")).ToList();

        // The rules that a value written through a connection with that descriptor breaks.
        public static IList<string> CheckValidationRules(global::FPMXLClient.Common.ConnectionDescriptor descriptor, IDictionary<string, string> members, decimal value)
        {
            var environment = EnvironmentOf(descriptor);
            var model = Instance.GetModelOf(environment, descriptor.GetApplicationName());
            return model == null ? new List<string>() : Instance.CheckValidationRules(environment, model, members, value);
        }
    }
}
