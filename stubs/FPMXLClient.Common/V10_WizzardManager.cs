// Stand-in for FPMXLClient.Common.V10_WizzardManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class V10_WizzardManager
    {
        public V10_WizzardManager(object wizardTitle_RunPackage, object packageId, global::FPMXLClient.Connection.Configuration config) {  }
        public dynamic Config { get; set; }
        public bool RunWizzard() => default;
    }
}
