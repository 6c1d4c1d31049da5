// Stand-in for FPMXLClient.ReportManagement.Axis, part of a library of the product that the repository does not hold.
// An axis of a report: the members put on it (as tuples, and by hierarchy from them), and the tuples that the last
// refresh laid out (ResultMembers), which the report engine (EPMReportManager.engine.cs) fills from the definition.
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Common;

namespace FPMXLClient.ReportManagement
{
    public partial class Axis
    {
        public dynamic AddedMembersDefinition { get; set; }

        public void Clear()
        {
            MembersDefinition = new List<AxisTupleInfo>();
            AddedMembersDefinition = null;
            ResultMembers = null;
        }

        public List<global::FPMXLClient.OlapUtilities.Dimension> GetDimensionsUsed(bool arg0) =>
            MembersDefinition.SelectMany(t => t.AxisTupleMembers).Select(c => c.Dimension ?? c.GetMemberInfo()?.Dimension as global::FPMXLClient.OlapUtilities.Dimension)
                .Where(d => d != null).Distinct().ToList();

        public int GetDimensionsUsedCount(bool arg0) => GetDimensionsUsed(arg0).Count;

        public List<global::FPMXLClient.OlapUtilities.Hierarchy> GetHierarchiesUsed(bool arg0) =>
            MembersDefinition.SelectMany(t => t.AxisTupleMembers).Select(c => c.GetMemberInfo()?.Hierarchy).Where(h => h != null).Distinct().ToList();

        // The members put on the axis, one list for each hierarchy (or dimension) the axis uses, in their order: those at that
        // position of the axis's tuples, each once, so that they follow the tuples however these were changed.
        public List<List<CellInfo>> GetMembersByHierarchy() =>
            Enumerable.Range(0, MembersDefinition.Select(t => t.AxisTupleMembers.Count).DefaultIfEmpty(0).Max())
                .Select(i => MembersDefinition.Where(t => t.AxisTupleMembers.Count > i).Select(t => t.AxisTupleMembers[i])
                    .GroupBy(c => (c.GetMemberInfo() ?? (object)c, (object)c.DynamicExpansionType)).Select(g => g.First()).ToList()).ToList();

        // A selection by hierarchy: the tuples are every combination of one member of each hierarchy.
        public void InitFromDimSelection(object axisDef)
        {
            var membersByHierarchy = ((IEnumerable<List<CellInfo>>)axisDef ?? Enumerable.Empty<List<CellInfo>>()).ToList();
            IEnumerable<List<CellInfo>> tuples = new[] { new List<CellInfo>() };
            foreach (var hierarchyMembers in membersByHierarchy)
                tuples = tuples.SelectMany(t => hierarchyMembers.Select(c => new List<CellInfo>(t) { c })).ToList();
            MembersDefinition = membersByHierarchy.Count == 0 ? new List<AxisTupleInfo>() : tuples.Select(t => new AxisTupleInfo(t)).ToList();
            ResultMembers = null;
        }

        // A list of tuples: each position of the tuples is a hierarchy of the axis.
        public void InitFromTupleList(List<List<CellInfo>> axisDef)
        {
            MembersDefinition = (axisDef ?? new List<List<CellInfo>>()).Select(t => new AxisTupleInfo(t)).ToList();
            ResultMembers = null;
        }

        public bool IsDownAxis { get; set; }
        public List<AxisTupleInfo> MembersDefinition { get; set; } = new List<AxisTupleInfo>();
        public List<global::FPMXLClient.Office.MetaDataSortingInfo> MetaDataSortingInfos { get; set; } = new List<global::FPMXLClient.Office.MetaDataSortingInfo>();
        public dynamic Report { get; set; }
        public List<AxisTuple> ResultMembers { get; set; }
    }
}
