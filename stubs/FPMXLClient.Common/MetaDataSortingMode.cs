// Stand-in for FPMXLClient.Common.MetaDataSortingMode, part of a library of the product that the repository does not hold.
// The direction of a sort by members.
using System;

namespace FPMXLClient.Common
{
    public enum MetaDataSortingMode
    {
        Ascending,
        Descending,
    }
}
