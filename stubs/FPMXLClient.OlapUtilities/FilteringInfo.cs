// Stand-in for FPMXLClient.OlapUtilities.FilteringInfo, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities
{
    public partial class FilteringInfo
    {
        public FilteringInfo(global::FPMXLClient.Common.IOfficeDocument officeDocument) {  }
        public object Clone() => MemberwiseClone();
        public dynamic Application { get; set; }
        public System.Collections.Generic.List<global::FPMXLClient.ReportManagement.FilteringElementInfo> ColumnExpressionElements { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.ReportManagement.FilteringElementInfo>();
        public bool HasRetainMembers { get; set; }
        public bool IsValid() => default;
        public bool KeepBlocs { get; set; }
        public bool PerformFilteringBeforeRanking { get; set; }
        public void Reset() { }
        public System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<global::FPMXLClient.OlapUtilities.Dimension, System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member>>> RetainMembers { get; set; } = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<global::FPMXLClient.OlapUtilities.Dimension, System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member>>>();
        public System.Collections.Generic.List<global::FPMXLClient.ReportManagement.FilteringElementInfo> RowExpressionElements { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.ReportManagement.FilteringElementInfo>();
        public void Switch() { }
        public bool UseFilteringInfo { get; set; }
    }
}
