// Stand-in for FPMXLClient.ReportManagement.DynamicReport (the product's report library, not in the repository): the
// =EPMDimensionOverride(reports, dimension, members) formulas of the report's sheet (SheetReport.DimensionMembersRequestedStatic)
// that name the report. At a layout, the members of that dimension on an axis are the formula's members in place of the
// axis's own: each tuple is repeated with each of them. A member that the dimension lacks is left out; the last formula
// entered for a dimension decides.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Common;
using FPMXLClient.OlapUtilities;

namespace FPMXLClient.ReportManagement
{
    public partial class DynamicReport
    {
        private List<List<Member>> Overridden(List<List<Member>> tuples)
        {
            var requests = Sheet == null ? null : (SheetReport.DimensionMembersRequestedStatic as IDictionary)?[Sheet] as IEnumerable<DimensionMembersParams>;
            foreach (var request in requests?.Where(r => r.Reports.Contains(ReportIdent)).ToList() ?? new List<DimensionMembersParams>())
            {
                var dimension = OlapApplication?.GetDimensionFromName(request.Holder) as Dimension;
                int position = dimension == null || tuples.Count == 0 ? -1 : tuples[0].FindIndex(m => ReferenceEquals(m.Dimension, dimension));
                var members = position < 0 ? new List<Member>()
                    : (request.ExpansionString ?? string.Empty).Split(',', ';').Select(id => OlapApplication.TryGetMemberInfo(id.Trim(), dimension) as Member).Where(m => m != null).Distinct().ToList();
                if (members.Count == 0)
                    continue;
                var overridden = new List<List<Member>>();
                foreach (var tuple in tuples)
                    foreach (var member in members)
                    {
                        var changed = tuple.ToList();
                        changed[position] = member;
                        if (!overridden.Any(t => t.SequenceEqual(changed)))
                            overridden.Add(changed);
                    }
                tuples = overridden;
            }
            return tuples;
        }
    }
}
