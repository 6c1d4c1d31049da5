// Stand-in for FPMXLClient.OlapUtilities.SortingInfo, part of a library of the product that the repository does not hold.
// A sort of a report's rows by values: for each criterion, the members of a column and the direction (read by the
// layout, DynamicReport.sort.cs). Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities
{
    public partial class SortingInfo
    {
        public SortingInfo(object olapApplication, object arg1) { Application = olapApplication; }
        public dynamic Application { get; set; }
        public bool CheckInsideLevelOption(System.Collections.Generic.List<global::FPMXLClient.ReportManagement.ReportManagerElement> rowHeaderHierarchies) => default;
        public bool IsValid() => default;
        public System.Collections.Generic.List<System.Collections.Generic.List<Member>> MembersByLevel { get; set; } = new System.Collections.Generic.List<System.Collections.Generic.List<Member>>();
        public void Reset() { }
        public System.Collections.Generic.List<SORTING_MODE> SortingModes { get; set; } = new System.Collections.Generic.List<SORTING_MODE>();
        public global::FPMXLClient.ReportManagement.STATIC_SORTING StaticSorting { get; set; }
        public bool SortInsideLevel { get; set; }
        public bool UseSortingInfo { get; set; }
    }
}
