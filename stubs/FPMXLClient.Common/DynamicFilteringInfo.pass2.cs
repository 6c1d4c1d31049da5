// Stand-in for FPMXLClient.Common.DynamicFilteringInfo, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class DynamicFilteringInfo
    {
        public object Clone() => default;
        public System.Collections.Generic.List<DynamicFilter> Filters { get; set; } = new System.Collections.Generic.List<DynamicFilter>();
    }
}
