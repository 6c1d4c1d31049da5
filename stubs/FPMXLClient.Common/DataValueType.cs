// Stand-in for FPMXLClient.Common.DataValueType, part of a library of the product that the repository does not hold:
// what a data value holds.
using System;

namespace FPMXLClient.Common
{
    public enum DataValueType
    {
        Empty,
        Value,
        Number,
        Numeric,
        Text,
        DateMember,
        Unauthorized,
        DataValueErrorCell,
    }
}
