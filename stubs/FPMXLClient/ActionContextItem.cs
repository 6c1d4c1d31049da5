// Stand-in for FPMXLClient.ActionContextItem, part of a library of the product that the repository does not hold:
// one dimension member of the context that an action link carries (src/ reads it among an action link's context entities).
namespace FPMXLClient
{
    public partial class ActionContextItem : global::FPMXLClient.Common.ContextEntity
    {
        public string DimName { get; set; }
        public string HierName { get; set; }
        public string MemberName { get; set; }
        public string StringValue { get; set; }
    }
}
