// Stand-in for FPMXLClient.Common.DataFiltering, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class DataFiltering
    {
        public static bool CanGroup(object selectedFilteringElementInfos) => default;
        public static bool CanUngroup(object selectedFilteringElementInfos) => default;
        public static void Group(System.Collections.Generic.List<global::FPMXLClient.ReportManagement.FilteringElementInfo> selectedFilteringElementInfos) { }
        public static void Ungroup(System.Collections.Generic.List<global::FPMXLClient.ReportManagement.FilteringElementInfo> selectedFilteringElementInfos) { }
        public static void UpdateParentheses(global::FPMXLClient.ReportManagement.FilteringElementInfo prevElementInfo, global::FPMXLClient.ReportManagement.FilteringElementInfo nextElementInfo, global::FPMXLClient.ReportManagement.FilteringElementInfo filteringElementInfo) { }
    }
}
