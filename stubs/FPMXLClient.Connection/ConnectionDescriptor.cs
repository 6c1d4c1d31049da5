// Stand-in for FPMXLClient.Connection.ConnectionDescriptor, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class ConnectionDescriptor
    {
        public static dynamic ConnClass { get; set; }
        public static bool IsHana() => default;
    }
}
