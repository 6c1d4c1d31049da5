// Stand-in for FPMXLClient.Common.PropertyCellInfo, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class PropertyCellInfo : global::FPMXLClient.ReportManagement.CellInfo
    {
        public PropertyCellInfo(System.Collections.Generic.IEnumerable<global::FPMXLClient.OlapUtilities.Utilities.FilteringRule> listRules, global::FPMXLClient.OlapUtilities.Dimension currDimension, global::FPMXLClient.OlapUtilities.Hierarchy currHierarchy) { filteringRules = new System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Utilities.FilteringRule>(listRules ?? new global::FPMXLClient.OlapUtilities.Utilities.FilteringRule[0]); dimension = currDimension; hierarchy = currHierarchy; }
        public global::FPMXLClient.OlapUtilities.Dimension dimension { get; set; }
        public System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Utilities.FilteringRule> filteringRules { get; set; }
        public global::FPMXLClient.OlapUtilities.Hierarchy hierarchy { get; set; }
    }
}
