// Stand-in for FPMXLClient.Common.SamlHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class SamlHelper
    {
        public static Connection.GlobalClientCredentialInformation GetSAMLTokenFromIdp(object userName, object password, Connection.GlobalClientCredentialInformation globalClientCredential) => default;
        public static void GetSAMLTokenFromIdpUsingCertificate(object x509CertificateFullName, ref Connection.GlobalClientCredentialInformation credentialInformation) { }
    }
}
