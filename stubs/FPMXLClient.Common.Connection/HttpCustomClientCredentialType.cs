// Stand-in for FPMXLClient.Common.Connection.HttpCustomClientCredentialType, part of a library of the product that the repository does not hold.
// An enum: src/ compares its values and passes them as credential kinds. Members are the ones src/ names.
using System;

namespace FPMXLClient.Common.Connection
{
    public enum HttpCustomClientCredentialType
    {
        Basic,
        ClientCertificate,
        SAML,
        SAP,
        SapEnterprise,
        Seamless,
        UserNameAndPassword,
        X509Certificate
    }
}
