// Stand-in for FPMXLClient.Common.AxisOverrideParams, part of a library of the product that the repository does not hold.
// What an =EPMAxisOverride(reports, isRow, dimension1, members1, ...) formula asks: the reports (their ids), the axis (rows
// when IsDownAxis) and, for each dimension named (Holders), its members (Members, separated by ';' or ','); the report
// layout reads them (DynamicReport.overrides.cs). A formula for the same reports and axis replaces the one before.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FPMXLClient.Common
{
    public partial class AxisOverrideParams
    {
        public AxisOverrideParams(List<string> requestedReports, bool isDownAxis, List<string> holderDimensionForMembers, List<string> retList)
        {
            Reports = requestedReports ?? new List<string>();
            IsDownAxis = isDownAxis;
            Holders = holderDimensionForMembers ?? new List<string>();
            Members = retList ?? new List<string>();
        }
        public List<string> Reports { get; }
        public bool IsDownAxis { get; }
        public List<string> Holders { get; }
        public List<string> Members { get; }
        public bool Equals(AxisOverrideParams item) => item != null && item.IsDownAxis == IsDownAxis && item.Reports.OrderBy(r => r).SequenceEqual(Reports.OrderBy(r => r));
    }
}
