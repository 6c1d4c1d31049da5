// Stand-in for FPMXLClient.Connection.Firefly.Exceptions.FireFlyExecutionException, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection.Firefly.Exceptions
{
    public partial class FireFlyExecutionException : System.Exception
    {
        public FireFlyExecutionException(string message) : base(message) { }
    }
}
