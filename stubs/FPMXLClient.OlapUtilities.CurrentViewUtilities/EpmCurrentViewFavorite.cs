// Stand-in for FPMXLClient.OlapUtilities.CurrentViewUtilities.EpmCurrentViewFavorite, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities.CurrentViewUtilities
{
    public partial class EpmCurrentViewFavorite
    {
        public dynamic GetDimensionMember(object dimension) => default;
        public System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member> Members { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member>();
        public dynamic UpdateMembers(global::FPMXLClient.OlapUtilities.Member[] arg0) => default;
    }
}
