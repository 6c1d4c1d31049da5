// Stand-in for FPMXLClient.OlapUtilities.Hierarchy (the product's OLAP library, not in the repository): the
// custom members defined on a hierarchy.
using System.Collections.Generic;

namespace FPMXLClient.OlapUtilities
{
    public partial class Hierarchy
    {
        private readonly List<CustomMember> _customMembers = new List<CustomMember>();

        public List<CustomMember> GetCustomMembers()
        {
            return new List<CustomMember>(_customMembers);
        }
    }
}
