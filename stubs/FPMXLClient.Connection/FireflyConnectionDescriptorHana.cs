// Stand-in for FPMXLClient.Connection.FireflyConnectionDescriptorHana, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class FireflyConnectionDescriptorHana : FireflyConnectionDescriptor
    {
        public FireflyConnectionDescriptorHana(string uniqueID, string persistencePrefix) { ConnClass = global::FPMXLClient.Common.ConnectionClass.SAPBW; }
    }
}
