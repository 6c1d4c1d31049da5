// Stand-in for FPMXLClient.API.NoActiveReportFoundException, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.API
{
    public partial class NoActiveReportFoundException : System.Exception
    {
        public NoActiveReportFoundException(string message) : base(message) { }
    }
}
