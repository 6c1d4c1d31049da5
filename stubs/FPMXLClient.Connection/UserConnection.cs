// Stand-in for FPMXLClient.Connection.UserConnection, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them; a user connection is connected while the connection
// manager holds an open connection for its descriptor (unless told otherwise).
using System;

namespace FPMXLClient.Connection
{
    public partial class UserConnection : IUserConnection
    {
        public bool CanBeDuplicated { get; set; }
        public dynamic ConnectionDescriptor { get; set; }
        // A copy with its own descriptor, so that editing it leaves this one as it is.
        public dynamic Copy()
        {
            var copy = (UserConnection)MemberwiseClone();
            var descriptor = ((IUserConnection)this).ConnectionDescriptor as global::FPMXLClient.Common.ConnectionDescriptor;
            ((IUserConnection)copy).ConnectionDescriptor = descriptor == null ? null : (global::FPMXLClient.Common.ConnectionDescriptor)descriptor.Clone();
            return copy;
        }
        // Two user connections are the same when they have the same id.
        public static System.Collections.Generic.IEqualityComparer<IUserConnection> GetUserConnectionEqualityComparer() => IdComparer.Instance;
        private sealed class IdComparer : System.Collections.Generic.IEqualityComparer<IUserConnection>
        {
            public static readonly IdComparer Instance = new IdComparer();
            public bool Equals(IUserConnection x, IUserConnection y) => ReferenceEquals(x, y) || x != null && y != null && x.Id == y.Id;
            public int GetHashCode(IUserConnection obj) => obj?.Id == null ? 0 : obj.Id.GetHashCode();
        }
        public string Name { get; set; }
        public dynamic BPFPartialConnectionDescriptor { get; set; }
        public virtual dynamic BuildConnectionExplorerContext() => default;
        public bool CanConnect { get; set; } = true;
        public bool CanEdit { get; set; } = true;
        public bool CanRemove { get; set; } = true;
        public virtual dynamic GetTaskPaneName(object instance, string queryText) => Name;
        public virtual dynamic GetTaskPaneName(object cancelDataManager) => Name;
        public string Id { get; set; } = Guid.NewGuid().ToString();
        public bool IsConnected { get => _isConnected ?? global::FPMXLClient.Connection.ConnectionManager.IsConnectionOpened(((IUserConnection)this).ConnectionDescriptor); set => _isConnected = value; }
        private bool? _isConnected;
        public bool IsPersisted { get; set; }
        public dynamic IsVisible { get; set; } = true;
    }
}
