// Stand-in for FPMXLClient.Connection.UserConnection, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class UserConnection
    {
        public bool CanBeDuplicated { get; set; }
        public dynamic ConnectionDescriptor { get; set; }
        public dynamic Copy() => default;
        public static System.Collections.Generic.IEqualityComparer<IUserConnection> GetUserConnectionEqualityComparer() => default;
        public string Name { get; set; }
    }
}
