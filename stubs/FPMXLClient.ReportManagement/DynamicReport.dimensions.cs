// Stand-in for FPMXLClient.ReportManagement.DynamicReport (product library): the dimensions of the report's page
// (filter), row and column axes, as the report interface lists them.
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.OlapUtilities;

namespace FPMXLClient.ReportManagement
{
    public partial class DynamicReport
    {
        private List<Dimension> DimensionsOnAxes(bool page, bool rows, bool columns)
        {
            var members = new List<Member>();
            if (page)
                members.AddRange(FilterAxis.Select(h => h.CellInfo?.GetMemberInfo()).OfType<Member>());
            foreach (var axis in new[] { rows ? DownAxis : null, columns ? AcrossAxis : null }.Where(a => a?.ResultMembers != null))
                members.AddRange(axis.ResultMembers.SelectMany(t => t.AxisTupleMembers));
            return members.Select(m => m.Dimension as Dimension).Where(d => d != null).Distinct().ToList();
        }
    }
}
