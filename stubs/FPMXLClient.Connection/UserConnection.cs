// Stand-in for FPMXLClient.Connection.UserConnection, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class UserConnection : IUserConnection
    {
        public bool CanBeDuplicated { get; set; }
        public dynamic ConnectionDescriptor { get; set; }
        public dynamic Copy() => default;
        public static System.Collections.Generic.IEqualityComparer<IUserConnection> GetUserConnectionEqualityComparer() => default;
        public string Name { get; set; }
        public dynamic BPFPartialConnectionDescriptor { get; set; }
        public virtual dynamic BuildConnectionExplorerContext() => default;
        public bool CanConnect { get; set; }
        public bool CanEdit { get; set; }
        public bool CanRemove { get; set; }
        public virtual dynamic GetTaskPaneName(object instance, string queryText) => Name;
        public virtual dynamic GetTaskPaneName(object cancelDataManager) => Name;
        public string Id { get; set; }
        public bool IsConnected { get; set; }
        public bool IsPersisted { get; set; }
        public dynamic IsVisible { get; set; } = true;
    }
}
