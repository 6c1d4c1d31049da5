// Stand-in for FPMXLClient.Common.SamlHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class SamlHelper
    {
        // Sign-in services (SAML identity providers) are not rebuilt here: asking one for a token is refused.
        public static Connection.GlobalClientCredentialInformation GetSAMLTokenFromIdp(object userName, object password, Connection.GlobalClientCredentialInformation globalClientCredential) => throw new UnauthorizedException("No SAML identity provider is available.");
        public static void GetSAMLTokenFromIdpUsingCertificate(object x509CertificateFullName, ref Connection.GlobalClientCredentialInformation credentialInformation) => throw new UnauthorizedException("No SAML identity provider is available.");
    }
}
