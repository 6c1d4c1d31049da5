// Stand-in for FPMXLClient.Common.ResolveAmbigDimHier, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class ResolveAmbigDimHier
    {
        public ResolveAmbigDimHier() {  }
        public dynamic dimHierCaption { get; set; }
        public string dimHierName { get; set; }
    }
}
