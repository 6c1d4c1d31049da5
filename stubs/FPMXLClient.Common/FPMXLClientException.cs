// Stand-in for FPMXLClient.Common.FPMXLClientException, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class FPMXLClientException : System.Exception
    {
        public FPMXLClientException(object message) : base(Convert.ToString(message)) {  }
        public FPMXLClientException(string arg0, object sheetOptionValue) : base(sheetOptionValue is System.Exception ? arg0 : string.Format(arg0, sheetOptionValue), sheetOptionValue as System.Exception) {  }
        public FPMXLClientException() {  }
        public FPMXLClientException(string message) : base(message) { }
    }
}
