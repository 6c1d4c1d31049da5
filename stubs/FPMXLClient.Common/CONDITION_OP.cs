// Stand-in for FPMXLClient.Common.CONDITION_OP, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public enum CONDITION_OP
    {
        EQUAL,
        GREATER_OR_EQ,
        GREATER_THAN,
        LESS_OR_EQ,
        LESS_THAN,
        NOT_EQUAL,
    }
}
