// Stand-in for FPMXLClient.Common.HotShape (the product's quick-link library, not in the repository): the id
// that ties a quick link to its shape on the sheet.
namespace FPMXLClient.Common
{
    public partial class HotShape
    {
        public string Id { get; set; }
    }
}
