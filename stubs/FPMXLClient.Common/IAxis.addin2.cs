// Stand-in for FPMXLClient.Common.IAxis, part of a library of the product that the repository does not hold.
// The dimensions and hierarchies an axis uses.
namespace FPMXLClient.Common
{
    public partial interface IAxis
    {
        System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Dimension> GetDimensionsUsed(bool arg0);
        System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Hierarchy> GetHierarchiesUsed(bool arg0);
    }
}
