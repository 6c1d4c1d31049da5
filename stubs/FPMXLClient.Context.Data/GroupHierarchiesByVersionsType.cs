// Stand-in for FPMXLClient.Context.Data.GroupHierarchiesByVersionsType, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Context.Data
{
    public partial class GroupHierarchiesByVersionsType
    {
        public static dynamic InAnyCases { get; set; }
        public static dynamic NotToSwitch { get; set; }
        public static dynamic ToSwitch { get; set; }
    }
}
