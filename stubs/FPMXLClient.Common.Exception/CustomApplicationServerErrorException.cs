// Stand-in for FPMXLClient.Common.Exception.CustomApplicationServerErrorException, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common.Exception
{
    public partial class CustomApplicationServerErrorException : System.Exception
    {
        public CustomApplicationServerErrorException(string message) : base(message) { }
        public dynamic Code { get; set; }
    }
}
