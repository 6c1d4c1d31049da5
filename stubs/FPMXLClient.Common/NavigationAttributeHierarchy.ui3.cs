// Stand-in for FPMXLClient.Common.NavigationAttributeHierarchy, part of a library of the product that the repository does not hold.
// This part gives the type the base that src/ converts report manager hierarchies to.
namespace FPMXLClient.Common
{
    public partial class NavigationAttributeHierarchy : global::FPMXLClient.OlapUtilities.Hierarchy
    {
    }
}
