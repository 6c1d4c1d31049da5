// Stand-in for FPMXLClient.ReportManagement.STATIC_SORTING, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public enum STATIC_SORTING
    {
        BY_NAME,
        FIRST_COL_BASED,
        LAST_COL_BASED,
        NONE,
        STATIC_ASCENDING,
        STATIC_DESCENDING,
    }
}
