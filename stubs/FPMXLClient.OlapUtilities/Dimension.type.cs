// Stand-in for FPMXLClient.OlapUtilities.Dimension (the product's OLAP library, not in the repository): the dimension's
// type as the server gives it (A account, E entity, T time, C category, ...), by which a model finds a dimension.
namespace FPMXLClient.OlapUtilities
{
    public partial class Dimension
    {
        public string DimensionType { get; set; }
    }
}
