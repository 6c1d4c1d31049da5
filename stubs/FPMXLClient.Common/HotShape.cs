// Stand-in for FPMXLClient.Common.HotShape, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class HotShape
    {
        public BPC10FilePath Bpc10FilePath { get; set; }
        public string FilePath { get; set; }
        public HotShapeLinkType HotShapeLinkType { get; set; }
    }
}
