// Stand-in for FPMXLClient.Common.FPMXLClientException, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class FPMXLClientException : System.Exception
    {
        public FPMXLClientException(object message) {  }
        public FPMXLClientException(string arg0, object sheetOptionValue) : base(arg0) {  }
        public FPMXLClientException() {  }
        public FPMXLClientException(string message) : base(message) { }
        public dynamic Message { get; set; }
    }
}
