// Stand-in for FPMXLClient.Common.UnauthorizedException, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class UnauthorizedException : System.Exception
    {
        public UnauthorizedException() {  }
        public UnauthorizedException(object logon_Fail, object arg1) : base(logon_Fail?.ToString(), arg1 as System.Exception) {  }
        public UnauthorizedException(string message) : base(message) { }
    }
}
