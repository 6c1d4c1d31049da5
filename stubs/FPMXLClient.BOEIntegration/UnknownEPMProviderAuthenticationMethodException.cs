// Stand-in for FPMXLClient.BOEIntegration.UnknownEPMProviderAuthenticationMethodException, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.BOEIntegration
{
    public partial class UnknownEPMProviderAuthenticationMethodException : System.Exception
    {
        public UnknownEPMProviderAuthenticationMethodException(string arg0, object arg1) : base(arg0) {  }
        public UnknownEPMProviderAuthenticationMethodException(string message) : base(message) { }
        public UnknownEPMProviderAuthenticationMethodException() { }
    }
}
