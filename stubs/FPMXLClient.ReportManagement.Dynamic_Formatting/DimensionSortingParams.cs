// Stand-in for FPMXLClient.ReportManagement.Dynamic_Formatting.DimensionSortingParams, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement.Dynamic_Formatting
{
    public partial class DimensionSortingParams
    {
        public DimensionSortingParams(System.Collections.Generic.List<string> requestedReports, string dimension, bool activateSorting, bool ascending, string propertyName, bool addLocalMemberBefore, bool addLocalMemberAfter) {  }
        public dynamic Holder { get; set; }
        public bool ReportListEqualsToList(System.Collections.Generic.List<string> requestedReports) => default;
    }
}
