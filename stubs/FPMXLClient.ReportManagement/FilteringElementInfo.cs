// Stand-in for FPMXLClient.ReportManagement.FilteringElementInfo, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class FilteringElementInfo
    {
        public FilteringElementInfo() {  }
        public dynamic AllColumnsOperator { get; set; }
        public dynamic ClosingParentheses { get; set; }
        public dynamic ConditionalOperator { get; set; }
        public global::FPMXLClient.Common.AXIS_TYPE FilterAxis { get; set; }
        public bool FilterOnAllColumns { get; set; }
        public string GetMDXColumnForDisplay() => default;
        public dynamic GetMDXConditional() => default;
        public dynamic GetMDXLogicalOp() => default;
        public dynamic GetMDXValueForDisplay(object application, object officeDocument) => default;
        public global::FPMXLClient.Common.LOGICAL_OP LogicalOperator { get; set; }
        public System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member> Members { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member>();
        public dynamic OpeningParentheses { get; set; }
        public dynamic Value { get; set; }
    }
}
