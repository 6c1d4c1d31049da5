// Stand-in for FPMXLClient.Connection.BPCNW10ConnectionDescriptor, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class BPCNW10ConnectionDescriptor : global::FPMXLClient.Common.BPC10ConnectionDescriptor
    {
        public BPCNW10ConnectionDescriptor(string uniqueID, string persistencePrefix) { ConnClass = global::FPMXLClient.Common.ConnectionClass.BPCNW10; }
    }
}
