// Stand-in for FPMXLClient.EvdreManagement.Util.InvalidPropertyException, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.EvdreManagement.Util
{
    public partial class InvalidPropertyException : System.Exception
    {
        public InvalidPropertyException(string message) : base(message) { }
        public dynamic PropertyName { get; set; }
    }
}
