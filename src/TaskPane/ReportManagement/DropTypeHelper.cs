/*
 * Converts between the task pane's DropType and the report's HierarchyUsage in both directions.
 * Only PageHeader, Row and Column have counterparts; every other value maps to None, so a round
 * trip keeps those three and turns anything else into None.
 */
using FPMXLClient.ReportManagement;

namespace FPMXLClient.TaskPane.ReportManagement
{
    public static class DropTypeHelper
    {
        public static HierarchyUsage ToHierarchyUsage(DropType dropType)
        {
            switch (dropType)
            {
                case DropType.PageHeader:
                    return HierarchyUsage.PageHeader;
                case DropType.Row:
                    return HierarchyUsage.Row;
                case DropType.Column:
                    return HierarchyUsage.Column;
                default:
                    return HierarchyUsage.None;
            }
        }

        /// <summary>
        /// Overload that takes a HierarchyUsage and returns a DropType; overload resolution picks
        /// it by the argument type.
        /// </summary>
        public static DropType ToHierarchyUsage(HierarchyUsage usage)
        {
            switch (usage)
            {
                case HierarchyUsage.PageHeader:
                    return DropType.PageHeader;
                case HierarchyUsage.Row:
                    return DropType.Row;
                case HierarchyUsage.Column:
                    return DropType.Column;
                default:
                    return DropType.None;
            }
                
        }
    }
}
