// Stand-in for FPMXLClient.Common.ExcludeMember (XML-serialization class of a report definition), part of a library of
// the product that the repository does not hold: the list of members a dynamic filter excludes.
namespace FPMXLClient.Common
{
    public partial class ExcludeMember : System.Collections.Generic.List<DimMember>
    {
    }
}
