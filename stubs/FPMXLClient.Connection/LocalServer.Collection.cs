// Stand-in for the planning server's copies of distributed workbooks (see LocalServer.Stores.cs, Distribute): what a
// collection of the user covers, each copy with its recipient and, once the recipient saved it, when that was.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace FPMXLClient.Connection
{
    public sealed partial class LocalServer
    {
        public sealed partial class Store
        {
            // The copies the user distributed: recipient, workbook name, date the recipient saved it ("" while not yet).
            public IList<string[]> GetCollection() =>
                Part("Documents").Elements("File").Where(f => Same((string)f.Attribute("DistributedBy"), User))
                    .Select(f => new[] { (string)f.Attribute("Owner"), (string)f.Attribute("Name"),
                        Same((string)f.Attribute("ModifiedBy"), (string)f.Attribute("Owner")) ? (string)f.Attribute("Modified") : string.Empty })
                    .ToList();
        }
    }
}
