// Stand-in for FPMXLClient.Connection.IConnection, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial interface IConnection
    {
        dynamic Connect(global::FPMXLClient.Common.ConnectionDescriptor localConnectionDescriptor, global::FPMXLClient.Common.Credentials credentials);
    }
}
