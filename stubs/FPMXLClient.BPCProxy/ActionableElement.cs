// Stand-in for FPMXLClient.BPCProxy.ActionableElement, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.BPCProxy
{
    public partial class ActionableElement
    {
        public dynamic AppSet { get; set; }
        public dynamic Context { get; set; }
    }
}
