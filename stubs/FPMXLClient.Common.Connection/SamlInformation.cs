// Stand-in for the SAML information of FPMXLClient.Common.Connection.GlobalClientCredentialInformation (the product's
// common library, not in the repository): the identity provider's address and the session a SAML sign-in returned.
namespace FPMXLClient.Common.Connection
{
    public class SamlInformation
    {
        public string IdpAdress { get; set; }
        public string XmlSessionInfo { get; set; }
    }
}
