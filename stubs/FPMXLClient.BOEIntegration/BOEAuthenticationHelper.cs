// Stand-in for FPMXLClient.BOEIntegration.BOEAuthenticationHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.BOEIntegration
{
    public partial class BOEAuthenticationHelper
    {
        public BOEAuthenticationHelper() {  }
        public string getBOEMethodFromEPM(global::FPMXLClient.Common.EPMProviderAuthenticationMethod epmAuthenticationMethod) => default;
    }
}
