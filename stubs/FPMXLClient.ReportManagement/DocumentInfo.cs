// Stand-in for FPMXLClient.ReportManagement.DocumentInfo, part of a library of the product that the repository does not hold.
// A document that the server keeps for a context of a model (its members, by dimension), with its type and sub-type.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FPMXLClient.ReportManagement
{
    public partial class DocumentInfo
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string ApplicationID { get; set; }
        public Dictionary<string, string> Context { get; set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        // Whether the document is kept for that model and each of its members is the context's member of its dimension.
        public bool FilterWithContext(string applicationID, Dictionary<string, string> contextItems) =>
            string.Equals(ApplicationID, applicationID, StringComparison.OrdinalIgnoreCase)
            && Context.All(c => contextItems.Any(i => string.Equals(i.Key, c.Key, StringComparison.OrdinalIgnoreCase) && string.Equals(i.Value, c.Value, StringComparison.OrdinalIgnoreCase)));
        public string SubType { get; set; }
        public string Type { get; set; }
    }
}
