// Stand-in for FPMXLClient.Connection.CancelException, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class CancelException : System.Exception
    {
        public CancelException() {  }
        public CancelException(string message) : base(message) { }
        public dynamic Message { get; set; }
    }
}
