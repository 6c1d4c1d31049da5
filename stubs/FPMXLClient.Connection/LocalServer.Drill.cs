// Stand-in for the servers (see LocalServer.cs): the value of a cell of a query on a model, as a cube answers it: the sum of
// the values the model stores under the cell's members, each member standing for itself and its descendants.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace FPMXLClient.Connection
{
    public sealed partial class LocalServer
    {
        // members: dimension name -> the ids a stored value may have for it; null when the model stores no value under them.
        public decimal? SumValues(string environment, string model, IDictionary<string, ISet<string>> members)
        {
            var values = GetModel(environment, model)?.Element("Data")?.Elements("Value")
                .Where(v => v.Attributes().All(a => members.TryGetValue(a.Name.LocalName, out var ids) && ids.Contains(a.Value)))
                .Select(v => decimal.Parse(v.Value, CultureInfo.InvariantCulture)).ToList();
            return values == null || values.Count == 0 ? (decimal?)null : values.Sum();
        }
    }
}
