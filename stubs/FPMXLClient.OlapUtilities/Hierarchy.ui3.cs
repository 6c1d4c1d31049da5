// Stand-in for FPMXLClient.OlapUtilities.Hierarchy, part of a library of the product that the repository does not hold.
// This part holds the axes a hierarchy may be put on; a hierarchy allows every axis unless told otherwise.
namespace FPMXLClient.OlapUtilities
{
    public partial class Hierarchy
    {
        public bool PageAxisSupported { get; set; } = true;
        public bool RowAxisSupported { get; set; } = true;
        public bool ColumnAxisSupported { get; set; } = true;
    }
}
