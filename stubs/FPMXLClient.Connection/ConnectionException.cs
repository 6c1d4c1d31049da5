// Stand-in for FPMXLClient.Connection.ConnectionException, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class ConnectionException : System.Exception
    {
        public ConnectionException(string arg0, object arg1) : base(arg0) {  }
        public ConnectionException(string message) : base(message) { }
        public ConnectionException() { }
        public dynamic Details { get; set; }
    }
}
