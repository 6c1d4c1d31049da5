// Stand-in for FPMXLClient.Connection.NovaConnectionDescriptor, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class NovaConnectionDescriptor : global::FPMXLClient.Common.ConnectionDescriptor
    {
        public NovaConnectionDescriptor(string uniqueID, string persistencePrefix) {  }
        public string InfoProviderDesc { get; set; }
        public string ModelDesc { get; set; }
    }
}
