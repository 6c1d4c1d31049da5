// Stand-in for FPMXLClient.OlapUtilities.SORTING_MODE, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities
{
    public enum SORTING_MODE
    {
        ASCENDING,
        ASCENDING_AND_CHIERARCHY_BY_LEVEL,
        ASCENDING_BUT_CHIERARCHY_BY_LEVEL,
        DESCENDING,
        DESCENDING_AND_CHIERARCHY_BY_LEVEL,
        DESCENDING_BUT_CHIERARCHY_BY_LEVEL,
        EPMSORT_LEVEL_ASCENDING_VALUE,
        EPMSORT_LEVEL_DESCENDING_VALUE,
        TOPDOWN_PARENT_AFTER,
        TOPDOWN_PARENT_BEFORE,
    }
}
