// Stand-in for FPMXLClient.Common.BPCCredentials, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class BPCCredentials
    {
        public BPCCredentials(object httpCustomClientCredentialType, Credentials credentials) {  }
        public BPCCredentials(object clientCertificate, object arg1, object arg2, object arg3) {  }
        public BPCCredentials(object sAML) {  }
        public BPCCredentials() {  }
        public static Credentials CreateWithWebCredentialsType() => default;
        public static Credentials CreateWithWindowsAndCurrentIdentity() => default;
        public dynamic CredentialsType { get; set; }
        public dynamic SAMLInformation { get; set; }
        public dynamic SSOInformation { get; set; }
        public dynamic X509Certificate { get; set; }
    }
}
