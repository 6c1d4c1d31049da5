// Stand-in for FPMXLClient.OlapUtilities.HierarchyUsage, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities
{
    public enum HierarchyUsage
    {
        All,
        BreakPageAxeRow,
        Column,
        ColumnHeader,
        ColumnPrompt,
        ColumnSystem,
        Context,
        Data,
        FilterAxis,
        FilterSelection,
        GenericApplicationMember,
        Metadata,
        MultipleSelectionByDefaultFilter,
        MultipleSelectionNoFilter,
        NoMultipleSelection,
        None,
        Nothing,
        NoUsage,
        NoUse,
        NoUseWithOtherMembers,
        OnlyColumn,
        OnlyPage,
        OnlyRow,
        Page,
        PageAxeColumn,
        PageAxeRow,
        PageHeader,
        PageHeaderDimension,
        PageHeaderSystem,
        Prompt,
        ReportBody,
        ReportHeader,
        ReportManagerRow,
        Row,
        RowHeader,
        RowHeaderDimension,
        RowPrompt,
        RowSystem,
        Selection,
        SharedCol,
        SharedRow,
        Unused,
        UsedByHierarchy,
    }
}
