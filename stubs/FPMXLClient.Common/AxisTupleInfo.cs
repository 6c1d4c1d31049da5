// Stand-in for FPMXLClient.Common.AxisTupleInfo, part of a library of the product that the repository does not hold.
// A tuple of an axis's definition: the member selections (CellInfo) that make it, one per hierarchy of the axis.
using System.Collections.Generic;
using System.Linq;

namespace FPMXLClient.Common
{
    public partial class AxisTupleInfo
    {
        // The tuple of a laid-out one: each member alone, with the default expansion (that of a member put on an axis by the API
        // with the relation 0), so that RemoveMemberFromRowAxis/RemoveMemberFromColumnAxis find it after RemoveRowTuple/RemoveColumnTuple.
        public AxisTupleInfo(AxisTuple r) { AxisTupleMembers = r.AxisTupleMembers.Select(m => new global::FPMXLClient.ReportManagement.CellInfo(m, default(global::FPMXLClient.OlapUtilities.DynamicExpansionType))).ToList(); }
        public AxisTupleInfo(IEnumerable<global::FPMXLClient.ReportManagement.CellInfo> cellInfos) { AxisTupleMembers = cellInfos.ToList(); }
        public List<global::FPMXLClient.ReportManagement.CellInfo> AxisTupleMembers { get; set; }
    }
}
