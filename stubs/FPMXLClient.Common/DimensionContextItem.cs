// Stand-in for FPMXLClient.Common.DimensionContextItem, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class DimensionContextItem
    {
        public dynamic DimensionName { get; set; }
        public static dynamic FromMemberList(System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member> listMembers) => default;
        public dynamic MemberName { get; set; }
    }
}
