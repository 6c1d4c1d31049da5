// Stand-in for FPMXLClient.BPCProxy.Session.SessionServiceHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.BPCProxy.Session
{
    public partial class SessionServiceHelper
    {
        public static dynamic TryBuildConnectionDescriptorFromSSO(string ssoInfoXml, out global::FPMXLClient.Common.BPCCredentials bpcCredentials) { bpcCredentials = default; return default; }
    }
}
