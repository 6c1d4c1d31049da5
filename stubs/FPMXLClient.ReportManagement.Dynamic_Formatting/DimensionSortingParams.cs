// Stand-in for FPMXLClient.ReportManagement.Dynamic_Formatting.DimensionSortingParams, part of a library of the product that the repository does not hold.
// What an =EPMMemberSortingOverride(reports, dimension, activate, ascending, property, ...) formula asks: at a layout the
// reports' axis that holds the dimension (Holder) is ordered by its members' value of the property (their caption when
// the dimension has no such property), unless the sort is not activated. The local members' places are not kept.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FPMXLClient.ReportManagement.Dynamic_Formatting
{
    public partial class DimensionSortingParams
    {
        public DimensionSortingParams(List<string> requestedReports, string dimension, bool activateSorting, bool ascending, string propertyName, bool addLocalMemberBefore, bool addLocalMemberAfter)
        {
            Reports = requestedReports ?? new List<string>();
            Holder = dimension;
            ActivateSorting = activateSorting;
            Ascending = ascending;
            PropertyName = propertyName;
        }
        public List<string> Reports { get; }
        public string Holder { get; set; }
        public bool ActivateSorting { get; }
        public bool Ascending { get; }
        public string PropertyName { get; }
        public bool ReportListEqualsToList(List<string> requestedReports) =>
            requestedReports != null && Reports.OrderBy(r => r).SequenceEqual(requestedReports.OrderBy(r => r));
    }
}
