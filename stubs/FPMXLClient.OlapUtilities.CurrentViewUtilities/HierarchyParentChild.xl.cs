// Stand-in for FPMXLClient.OlapUtilities.CurrentViewUtilities.HierarchyParentChild, part of a library of the product that the repository does not hold.
// This part gives the type the base that src/ uses it as.
using System;

namespace FPMXLClient.OlapUtilities.CurrentViewUtilities
{
    public partial class HierarchyParentChild : global::FPMXLClient.OlapUtilities.Hierarchy
    {
    }
}
