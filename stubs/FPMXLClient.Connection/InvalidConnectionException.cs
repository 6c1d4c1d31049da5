// Stand-in for FPMXLClient.Connection.InvalidConnectionException, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class InvalidConnectionException : System.Exception
    {
        public InvalidConnectionException(object arg0) : base(arg0?.ToString()) {  }
        public InvalidConnectionException(string message) : base(message) { }
        public InvalidConnectionException() { }
    }
}
