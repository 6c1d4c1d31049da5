// Stand-in for the element type of DynamicFilteringInfo.Filters, part of a library of the product that the repository
// does not hold: one dynamic filter, the members it excludes. The type's own name is not in src/; this one names what it is.
namespace FPMXLClient.Common
{
    public class DynamicFilter
    {
        public System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member> Members { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member>();
    }
}
