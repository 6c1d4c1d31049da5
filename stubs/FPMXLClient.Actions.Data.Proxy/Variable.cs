// Stand-in for FPMXLClient.Actions.Data.Proxy.Variable, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Actions.Data.Proxy
{
    public partial class Variable
    {
        public Variable() {  }
        public string Name { get; set; }
        public string Value { get; set; }
        public dynamic Values { get; set; }
    }
}
