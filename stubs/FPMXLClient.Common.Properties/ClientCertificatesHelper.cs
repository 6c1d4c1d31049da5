// Stand-in for FPMXLClient.Common.Properties.ClientCertificatesHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common.Properties
{
    public partial class ClientCertificatesHelper
    {
        public static dynamic GetAvailableCertificates() => default;
    }
}
