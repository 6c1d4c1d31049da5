// Stand-in for FPMXLClient.Connection.FireflyConnectionDescriptorBW, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class FireflyConnectionDescriptorBW : FireflyConnectionDescriptor
    {
        public FireflyConnectionDescriptorBW(string uniqueID, string persistencePrefix) { ConnClass = global::FPMXLClient.Common.ConnectionClass.FireflyBW; }
    }
}
