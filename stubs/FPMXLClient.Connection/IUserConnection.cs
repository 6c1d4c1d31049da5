// Stand-in for FPMXLClient.Connection.IUserConnection, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial interface IUserConnection
    {
        dynamic BPFPartialConnectionDescriptor { get; set; }
        dynamic BuildConnectionExplorerContext();
        bool CanBeDuplicated { get; }
        bool CanConnect { get; }
        bool CanEdit { get; }
        bool CanRemove { get; }
        dynamic ConnectionDescriptor { get; set; }
        dynamic GetTaskPaneName(object instance, string queryText);
        dynamic GetTaskPaneName(object cancelDataManager);
        string Id { get; }
        bool IsConnected { get; }
        bool IsPersisted { get; }
        dynamic IsVisible { get; }
        string Name { get; }
    }
}
