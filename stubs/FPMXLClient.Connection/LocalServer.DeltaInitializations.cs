// Stand-in for the planning server's delta initializations of the InfoProviders (see LocalServer.cs and
// LocalServer.Stores.cs): which data source of which source system was initialized for delta loads into a model, by whom
// and when. They start from the data file (<DeltaInitializations>) and are kept in memory; one can be deleted.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace FPMXLClient.Connection
{
    public sealed partial class LocalServer
    {
        public sealed partial class Store
        {
            public IList<XElement> GetDeltaInitializations() => Part("DeltaInitializations").Elements("DeltaInitialization").ToList();

            public void RemoveDeltaInitialization(string id) =>
                Part("DeltaInitializations").Elements("DeltaInitialization").Where(d => Same((string)d.Attribute("Id"), id)).Remove();
        }
    }
}
