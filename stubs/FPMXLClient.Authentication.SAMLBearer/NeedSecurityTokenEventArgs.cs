// Stand-in for FPMXLClient.Authentication.SAMLBearer.NeedSecurityTokenEventArgs, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Authentication.SAMLBearer
{
    public partial class NeedSecurityTokenEventArgs
    {
        public global::FPMXLClient.Common.EPMProviderAuthenticationMethod AuthenticationMethod { get; set; }
        public global::FPMXLClient.Common.Credentials Credentials { get; set; }
    }
}
