// Stand-in for FPMXLClient.Bakery.ConnectionEventArgs, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Bakery
{
    public partial class ConnectionEventArgs
    {
        public global::FPMXLClient.Connection.IConnection Connection { get; set; }
    }
}
