// Stand-in for FPMXLClient.OlapUtilities.RANKING_MODE, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities
{
    public enum RANKING_MODE
    {
        RANK_BOTTOM,
        RANK_TOP,
        RANK_UNKNOWN,
        RANKING_MODE_BOTTOM,
        RANKING_MODE_TOP,
    }
}
