// Stand-in for the current-view preferences of an OLAP application (OlapApplication.CurrentViewPreferences), part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them.
using System.Collections.Generic;

namespace FPMXLClient.OlapUtilities.CurrentViewUtilities
{
    public partial class CurrentViewPreferences
    {
        public List<global::FPMXLClient.Office.CurrentViewDimensionPreferences> DimensionPreferences { get; set; } = new List<global::FPMXLClient.Office.CurrentViewDimensionPreferences>();
        public bool ShowDimensionColor { get; set; }
        public bool ShowDimensionName { get; set; }
        public bool ShowContextFavorites { get; set; }
        public bool ShowContextFavoritesFirst { get; set; }
    }
}
