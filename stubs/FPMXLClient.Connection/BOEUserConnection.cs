// Stand-in for FPMXLClient.Connection.BOEUserConnection, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class BOEUserConnection : UserConnection
    {
        public BOEUserConnection(global::FPMXLClient.Common.BOEConnectionDescriptor mDescr) { base.ConnectionDescriptor = mDescr; }
        public BOEUserConnection() {  }
    }
}
