// Stand-in for FPMXLClient.ActionResources.VbaCallerEventArgs, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ActionResources
{
    public partial class VbaCallerEventArgs
    {
        public dynamic Response { get; set; }
        public dynamic VbaCallerType { get; set; }
    }
}
