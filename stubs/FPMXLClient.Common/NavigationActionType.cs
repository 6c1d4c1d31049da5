// Stand-in for FPMXLClient.Common.NavigationActionType, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public enum NavigationActionType
    {
        AddMember,
        CellChanged,
        Drop,
        HierarchyUsageChanged,
        MemberSelector,
        Move,
        OpenSelector,
        OrderChanged,
    }
}
