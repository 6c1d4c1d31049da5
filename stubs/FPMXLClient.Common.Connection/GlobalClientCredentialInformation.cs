// Stand-in for FPMXLClient.Common.Connection.GlobalClientCredentialInformation, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common.Connection
{
    public partial class GlobalClientCredentialInformation
    {
        public GlobalClientCredentialInformation() {  }
        public HttpCustomClientCredentialType HttpCustomClientCredentialType { get; set; }
        // No identity provider unless one is set.
        public dynamic SamlInformation { get; set; } = new SamlInformation();
    }
}
