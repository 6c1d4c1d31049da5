// Stand-in for FPMXLClient.Common.InvalidArgException, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class InvalidArgException : System.Exception
    {
        public InvalidArgException(object arg0) {  }
        public InvalidArgException(string message) : base(message) { }
        public InvalidArgException() { }
    }
}
