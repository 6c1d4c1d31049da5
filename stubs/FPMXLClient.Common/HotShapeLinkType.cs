// Stand-in for FPMXLClient.Common.HotShapeLinkType, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class HotShapeLinkType
    {
        public static dynamic BPC10 { get; set; }
        public static dynamic External { get; set; }
        public static dynamic Local { get; set; }
    }
}
