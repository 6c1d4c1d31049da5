// Stand-in for FPMXLClient.Common.DataValueType, part of a library of the product that the repository does not hold:
// what a data value holds (DataValue.type.cs); Number, Numeric and Value are one kind, a number, under the names src/ reads.
using System;

namespace FPMXLClient.Common
{
    public enum DataValueType
    {
        Empty,
        Number,
        Numeric = Number,
        Value = Number,
        Text,
        DateMember,
        Unauthorized,
        DataValueErrorCell,
    }
}
