// Stand-in for FPMXLClient.Office.MetaDataSortingInfo, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office
{
    public partial class MetaDataSortingInfo
    {
        public MetaDataSortingInfo(global::FPMXLClient.OlapUtilities.Dimension actionDimension) {  }
        public dynamic Dimension { get; set; }
        public dynamic Mode { get; set; }
        public bool UseMetaDataSortingInfo { get; set; }
    }
}
