// Stand-in for FPMXLClient.Office.MetaDataSortingInfo, part of a library of the product that the repository does not hold.
// A sort of an axis by the members of one dimension (read by the layout, DynamicReport.sort.cs).
using System;

namespace FPMXLClient.Office
{
    public partial class MetaDataSortingInfo
    {
        public MetaDataSortingInfo(global::FPMXLClient.OlapUtilities.Dimension actionDimension) { Dimension = actionDimension; }
        public global::FPMXLClient.OlapUtilities.Dimension Dimension { get; set; }
        public global::FPMXLClient.Common.MetaDataSortingMode Mode { get; set; }
        public bool UseMetaDataSortingInfo { get; set; }
    }
}
