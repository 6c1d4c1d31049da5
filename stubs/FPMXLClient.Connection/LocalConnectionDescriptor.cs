// Stand-in for FPMXLClient.Connection.LocalConnectionDescriptor, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class LocalConnectionDescriptor : global::FPMXLClient.Common.ConnectionDescriptor
    {
        public LocalConnectionDescriptor(string uniqueID, string persistencePrefix) { ConnClass = global::FPMXLClient.Common.ConnectionClass.LOCAL; }
        public global::FPMXLClient.Common.CubeInfo CubeInfoOverride { get; set; }
        public dynamic GetCubeInfo(global::FPMXLClient.Common.DrillThroughConnectionInfo connectionInfo) => default;
        public dynamic GetCubeInfo() => default;
        public void UpdateBeforeConnect(object arg0, object credentials) { }
    }
}
