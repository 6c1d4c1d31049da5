// Stand-in for FPMXLClient.Common.AxisTupleInfo, part of a library of the product that the repository does not hold.
// A tuple of an axis's definition: the member selections (CellInfo) that make it, one per hierarchy of the axis.
using System.Collections.Generic;
using System.Linq;

namespace FPMXLClient.Common
{
    public partial class AxisTupleInfo
    {
        public AxisTupleInfo(AxisTuple r) { AxisTupleMembers = r.AxisTupleMembers.Select(m => new global::FPMXLClient.ReportManagement.CellInfo(m)).ToList(); }
        public AxisTupleInfo(IEnumerable<global::FPMXLClient.ReportManagement.CellInfo> cellInfos) { AxisTupleMembers = cellInfos.ToList(); }
        public List<global::FPMXLClient.ReportManagement.CellInfo> AxisTupleMembers { get; set; }
    }
}
