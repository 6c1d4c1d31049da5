// Stand-in for FPMXLClient.Connection.BPC10Appset, part of a library of the product that the repository does not hold.
// The environment of a model (OlapApplication.Parent) as a connection sees it: the connected user and the tasks the
// server grants that user.
using System;
using System.Collections.Generic;

namespace FPMXLClient.Connection
{
    public partial class BPC10Appset
    {
        public string Name { get; set; }
        public dynamic User { get; set; }
        public bool IsDisaggregationEnabled { get; set; }
    }

    // The user of a BPC10Appset: the name and the tasks the server grants.
    public class BPC10User
    {
        public string Name { get; set; }
        public List<BPC10Task> Tasks { get; } = new List<BPC10Task>();
    }
}
