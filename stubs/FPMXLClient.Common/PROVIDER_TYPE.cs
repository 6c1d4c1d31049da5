// Stand-in for FPMXLClient.Common.PROVIDER_TYPE, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class PROVIDER_TYPE
    {
        public static dynamic PROVIDER_MSAS { get; set; }
    }
}
