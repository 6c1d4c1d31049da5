// Stand-in for FPMXLClient.Connection.IConnectionManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial interface IConnectionManager
    {
        bool CanManageFiles(object connection);
        IConnection GetActiveConnection();
        IConnection GetConnection(global::FPMXLClient.Common.IConnectionDescriptor connectionDescriptor);
        global::FPMXLClient.Common.ConnectionDescriptor StaticConnectionDescription { get; set; }
    }
}
