// Stand-in for FPMXLClient.Common.PropertyCellInfo, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class PropertyCellInfo : global::FPMXLClient.ReportManagement.CellInfo
    {
        public PropertyCellInfo(System.Collections.Generic.IEnumerable<global::FPMXLClient.OlapUtilities.Utilities.FilteringRule> listRules, global::FPMXLClient.OlapUtilities.Dimension currDimension, global::FPMXLClient.OlapUtilities.Hierarchy currHierarchy) {  }
        public dynamic dimension { get; set; }
        public dynamic filteringRules { get; set; }
        public dynamic hierarchy { get; set; }
    }
}
