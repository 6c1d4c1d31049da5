// Stand-in for FPMXLClient.OlapUtilities.CurrentViewUtilities.EpmCurrentViewFavorite, part of a library of the product that the repository does not hold.
// A named favourite of current-view members, one member a dimension: an update replaces the member of each dimension it
// names and adds the dimensions the favourite had not.
using System;
using System.Linq;
using OU = global::FPMXLClient.OlapUtilities;

namespace FPMXLClient.OlapUtilities.CurrentViewUtilities
{
    public partial class EpmCurrentViewFavorite
    {
        public System.Collections.Generic.List<OU.Member> Members { get; set; } = new System.Collections.Generic.List<OU.Member>();

        private static bool SameDimension(OU.Member member, object dimension) =>
            ReferenceEquals(member.Dimension, dimension)
            || (member.Dimension is OU.Element a && dimension is OU.Element b && string.Equals(a.ID, b.ID, StringComparison.OrdinalIgnoreCase));

        public OU.Member GetDimensionMember(object dimension) => Members.FirstOrDefault(m => SameDimension(m, dimension));

        public void UpdateMembers(OU.Member[] members)
        {
            foreach (var member in members ?? new OU.Member[0])
            {
                var index = Members.FindIndex(m => SameDimension(m, member.Dimension));
                if (index >= 0)
                    Members[index] = member;
                else
                    Members.Add(member);
            }
        }
    }
}
