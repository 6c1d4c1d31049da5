// Stand-in for FPMXLClient.ReportManagement.DynamicReport (the product's report library, not in the repository): the sorts
// that a layout applies to the tuples it lays out. A sort by members (an axis's MetaDataSortingInfos) orders the axis's
// tuples by the caption of their member of the sorted dimension; a sort by values (the report's SortingInfo) orders the
// rows by the values they show in the column whose members it names (DynamicReport.localmembers.cs). The first sort of a list decides first.
using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.OlapUtilities;

namespace FPMXLClient.ReportManagement
{
    public partial class DynamicReport
    {
        private static readonly SORTING_MODE[] DescendingModes = { SORTING_MODE.DESCENDING, SORTING_MODE.DESCENDING_AND_CHIERARCHY_BY_LEVEL, SORTING_MODE.DESCENDING_BUT_CHIERARCHY_BY_LEVEL, SORTING_MODE.EPMSORT_LEVEL_DESCENDING_VALUE };

        private void SortResults()
        {
            foreach (var axis in new[] { DownAxis, AcrossAxis })
                foreach (var info in (axis.MetaDataSortingInfos ?? new List<global::FPMXLClient.Office.MetaDataSortingInfo>()).Where(i => i != null && i.UseMetaDataSortingInfo).Reverse())
                    axis.ResultMembers = Sorted(axis.ResultMembers, t => t.AxisTupleMembers.FirstOrDefault(m => m.Dimension == info.Dimension)?.Caption ?? string.Empty,
                        info.Mode == global::FPMXLClient.Common.MetaDataSortingMode.Descending);
            var sorting = SortingInfo as SortingInfo;
            if (sorting == null || !sorting.UseSortingInfo || ConnectionDescriptor == null)
                return;
            for (int i = Math.Min(sorting.SortingModes.Count, sorting.MembersByLevel.Count) - 1; i >= 0; i--)
            {
                int column = sorting.MembersByLevel[i] == null ? -1 : AcrossAxis.ResultMembers.FindIndex(t => t.AxisTupleMembers.SequenceEqual(sorting.MembersByLevel[i]));
                if (column < 0)
                    continue;
                bool descending = DescendingModes.Contains(sorting.SortingModes[i]);
                // A cell without a value comes last either way.
                var rows = Sorted(Enumerable.Range(0, DataRowCount).ToList(), row => ShownValue(row, column) ?? (descending ? double.NegativeInfinity : double.PositiveInfinity), descending);
                DownAxis.ResultMembers = rows.Select(row => DownAxis.ResultMembers[row]).ToList();
            }
        }

        private static List<T> Sorted<T, TKey>(List<T> items, Func<T, TKey> key, bool descending) =>
            (descending ? items.OrderByDescending(key) : items.OrderBy(key)).ToList();
    }
}
