// Stand-in for FPMXLClient.ReportManagement.DynamicReport (the product's report library, not in the repository): the
// definition of an axis as the report definition XML gives it (axis 0 the rows, 1 the columns, 2 the page axis): a
// dimension for each hierarchy of the axis with its members by id, or in tuple mode the axis's tuples.
using System.Collections.Generic;
using System.Linq;
using Definition = FPMXLClient.ReportManagement.ReportDefinition;

namespace FPMXLClient.ReportManagement
{
    public partial class DynamicReport
    {
        dynamic IDynamicReport.GetAxisDefinition(bool isRow, bool tupleMode)
        {
            var axis = isRow ? DownAxis : AcrossAxis;
            var definition = new Definition.ReportAxis { axisOrdinal = isRow ? 0u : 1u, dimensions = axis.GetMembersByHierarchy().Select(DefinitionOf).ToList() };
            if (tupleMode)
                definition.tupleDefinition = new Definition.TupleDefinition
                {
                    tuples = axis.MembersDefinition.Select(t => new Definition.Tuple
                    {
                        tupleMembers = t.AxisTupleMembers.Select(c => new global::FPMXLClient.Common.TupleMember { name = c.GetMemberInfo()?.Code }).ToList()
                    }).ToList()
                };
            return definition;
        }

        dynamic IDynamicReport.GetFilterAxisDefinition() =>
            new Definition.ReportAxis { axisOrdinal = 2u, dimensions = FilterAxis.Select(h => DefinitionOf(new List<CellInfo> { h.CellInfo })).ToList() };

        private static Definition.Dimension DefinitionOf(List<CellInfo> cells)
        {
            var member = cells.Select(c => c?.GetMemberInfo()).FirstOrDefault(m => m != null);
            return new Definition.Dimension
            {
                name = member?.Dimension?.ID,
                hierarchyName = member?.Hierarchy?.Code,
                members = cells.Where(c => c?.GetMemberInfo() != null).Select(c => new Definition.Member { name = c.GetMemberInfo().Code }).ToList(),
            };
        }
    }
}
