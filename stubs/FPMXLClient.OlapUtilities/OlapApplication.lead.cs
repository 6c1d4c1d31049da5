// Stand-in for FPMXLClient.OlapUtilities.OlapApplication (the product's OLAP library, not in the repository):
// the time-dependent-hierarchy flag and the look-up of a dimension's property.
using System.Linq;

namespace FPMXLClient.OlapUtilities
{
    public partial class OlapApplication
    {
        public bool IsTDHEnabled { get; set; }

        public bool TryGetProperty(Dimension dimension, string propertyName, out Property property)
        {
            property = dimension == null ? null : dimension.DisplayProperties.FirstOrDefault(p => p.Name == propertyName);
            return property != null;
        }
    }
}
