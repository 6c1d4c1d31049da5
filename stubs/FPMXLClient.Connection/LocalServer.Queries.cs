// Stand-in for the BW server behind a Firefly connection (part of the local server, LocalServer.cs): the BW queries of an
// environment (LocalServer.xml, element Query), each on a model of the environment, input-ready or not, with its variables.
using System;
using System.Linq;
using System.Xml.Linq;

namespace FPMXLClient.Connection
{
    public sealed partial class LocalServer
    {
        // The query of that name in the environment; null when it has none.
        public XElement GetQuery(string environment, string query)
        {
            return GetEnvironment(environment).Elements("Query")
                .FirstOrDefault(q => string.Equals((string)q.Attribute("Name"), query, StringComparison.OrdinalIgnoreCase));
        }
    }
}
