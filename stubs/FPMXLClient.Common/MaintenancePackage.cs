// Stand-in for FPMXLClient.Common.MaintenancePackage, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class MaintenancePackage
    {
        public dynamic UpdatePolicy { get; set; }
        public string Version { get; set; }
        public enum UpdatePolicyEnum { Auto, Force, None, User }
    }
}
