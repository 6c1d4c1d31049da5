// Stand-in for FPMXLClient.OlapUtilities.Utilities.FilteringRule, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities.Utilities
{
    public partial class FilteringRule
    {
        public FilteringRule() {  }
        public dynamic DimName { get; set; }
        public static dynamic FromEPMContextMemberFilter(object takedDimension, string newFilter, out string errorMsg, object applicationFromEVCVW) { errorMsg = default; return default; }
        public dynamic HierarchyName { get; set; }
        public dynamic HighValue { get; set; }
        public dynamic LowValue { get; set; }
        public dynamic Operator { get; set; }
        public dynamic Property { get; set; }
        public dynamic PropertyId { get; set; }
    }
}
