// Stand-in for FPMXLClient.Connection.EPMFunctionResult, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class EPMFunctionResult
    {
        public EPMFunctionResult() {  }
        public bool IsError { get; set; }
        public dynamic Value { get; set; }
    }
}
