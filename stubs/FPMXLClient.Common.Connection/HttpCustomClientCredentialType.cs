// Stand-in for FPMXLClient.Common.Connection.HttpCustomClientCredentialType, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common.Connection
{
    public partial class HttpCustomClientCredentialType
    {
        public static dynamic Basic { get; set; }
        public static dynamic ClientCertificate { get; set; }
        public static dynamic SAML { get; set; }
        public static dynamic SAP { get; set; }
        public static dynamic SapEnterprise { get; set; }
        public static dynamic Seamless { get; set; }
        public static dynamic UserNameAndPassword { get; set; }
        public static dynamic X509Certificate { get; set; }
    }
}
