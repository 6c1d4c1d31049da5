// Stand-in for FPMXLClient.Common.QueryInstance, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class QueryInstance
    {
        public dynamic Id { get; set; }
        public System.Collections.Generic.List<global::FPMXLClient.Actions.Data.Proxy.Variable> Variable { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.Actions.Data.Proxy.Variable>();
    }
}
