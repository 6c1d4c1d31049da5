// Stand-in for FPMXLClient.Persistence.ResourceManagerHelpers, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Persistence
{
    public partial class ResourceManagerHelpers
    {
        public static dynamic Message_ConnectionStringisEmpty { get; set; }
    }
}
