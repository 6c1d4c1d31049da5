// Stand-in for FPMXLClient.Connection.DuplicatedConnectionNameException, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class DuplicatedConnectionNameException : System.Exception
    {
        public DuplicatedConnectionNameException(string message) : base(message) { }
        public dynamic Message { get; set; }
    }
}
