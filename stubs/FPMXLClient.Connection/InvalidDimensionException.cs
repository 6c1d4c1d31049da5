// Stand-in for FPMXLClient.Connection.InvalidDimensionException, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class InvalidDimensionException : System.Exception
    {
        public InvalidDimensionException(string arg0) : base(arg0) {  }
        public InvalidDimensionException() { }
        public dynamic DimensionName { get; set; }
    }
}
