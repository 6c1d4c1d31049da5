// Stand-in for FPMXLClient.Connection.LocalUserConnection, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class LocalUserConnection : UserConnection
    {
        public LocalUserConnection(string arg0, global::FPMXLClient.Common.CubeInfo arg1) {  }
        public LocalUserConnection(LocalConnectionDescriptor arg0) { base.ConnectionDescriptor = arg0; }
        public new LocalConnectionDescriptor ConnectionDescriptor { get => base.ConnectionDescriptor as LocalConnectionDescriptor; set => base.ConnectionDescriptor = value; }
    }
}
