// Stand-in for FPMXLClient.OlapUtilities.InserteableMembersFilteringInfo, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities
{
    public partial class InserteableMembersFilteringInfo
    {
        public System.Collections.Generic.List<dynamic> HierarchyToCellInfos { get; set; } = new System.Collections.Generic.List<dynamic>();
        public static dynamic LoadFromSerialization(object arg0, object app, string filter) => default;
    }
}
