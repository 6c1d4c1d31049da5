// Stand-in for FPMXLClient.Common.DimensionMembers, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class DimensionMembers : ContextEntity
    {
        public dynamic DimensionName { get; set; }
        public dynamic Members { get; set; }
        public dynamic MemberType { get; set; }
    }
}
