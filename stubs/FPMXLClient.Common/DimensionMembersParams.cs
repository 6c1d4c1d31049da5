// Stand-in for FPMXLClient.Common.DimensionMembersParams, part of a library of the product that the repository does not hold.
// What an =EPMDimensionOverride(reports, dimension, members) formula asks: the reports (their ids), the dimension (Holder)
// and its members (ExpansionString, separated by ',' or ';'); the report layout reads them (DynamicReport.overrides.cs).
using System;
using System.Collections.Generic;
using System.Linq;

namespace FPMXLClient.Common
{
    public partial class DimensionMembersParams
    {
        public DimensionMembersParams(List<string> requestedReports, string dimension, string members)
        {
            Reports = requestedReports ?? new List<string>();
            Holder = dimension;
            ExpansionString = members;
        }
        public List<string> Reports { get; }
        public string ExpansionString { get; set; }
        public string Holder { get; set; }
        public bool ReportListEqualsToList(List<string> requestedReports) =>
            requestedReports != null && Reports.OrderBy(r => r).SequenceEqual(requestedReports.OrderBy(r => r));
    }
}
