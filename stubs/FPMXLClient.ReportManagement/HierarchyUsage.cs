// Stand-in for FPMXLClient.ReportManagement.HierarchyUsage, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public enum HierarchyUsage
    {
        Column,
        COLUMN,
        ExplicitLocked,
        HierarchyColumn,
        HierarchyExceedsMembersLimit,
        HierarchyNone,
        HierarchyPage,
        HierarchyRow,
        ImplicitEquivalentLocked,
        ImplicitLinkedLocked,
        None,
        NONE,
        PageHeader,
        PAGEHEADER,
        Row,
        ROW,
    }
}
