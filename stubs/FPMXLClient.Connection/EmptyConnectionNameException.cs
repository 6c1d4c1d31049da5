// Stand-in for FPMXLClient.Connection.EmptyConnectionNameException, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class EmptyConnectionNameException : System.Exception
    {
        public EmptyConnectionNameException() {  }
        public EmptyConnectionNameException(string message) : base(message) { }
        public dynamic Message { get; set; }
    }
}
