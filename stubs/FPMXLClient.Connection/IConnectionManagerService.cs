// Stand-in for FPMXLClient.Connection.IConnectionManagerService, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial interface IConnectionManagerService
    {
        void Connect(global::FPMXLClient.Common.ConnectionDescriptor connectionDescriptor, object arg1, object hwnd, bool arg3);
        IUserConnection GetUserConnection(object connectionDescriptor);
        void GetUserConnectionBuilder();
    }
}
