// Stand-in for FPMXLClient.ServerConnectionInfo, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient
{
    public partial class ServerConnectionInfo
    {
        public dynamic BigVolume { get; set; }
        public dynamic CommandText { get; set; }
        public dynamic Connection { get; set; }
        public dynamic EPMProviderAuthenticationMethod { get; set; }
        public dynamic UseNavigationAttribute { get; set; }
        public dynamic XMLATargetApplication { get; set; }
    }
}
