// Stand-in for FPMXLClient.Common.DataValueType, part of a library of the product that the repository does not hold.
// The kinds of a data value (DataValue.type.cs); Number, Numeric and Value are one kind, a number, under the names src/ reads.
using System;

namespace FPMXLClient.Common
{
    public partial class DataValueType
    {
        public static dynamic DataValueErrorCell { get; set; } = "DataValueErrorCell";
        public static dynamic DateMember { get; set; } = "DateMember";
        public static dynamic Empty { get; set; } = "Empty";
        public static dynamic Number { get; set; } = "Number";
        public static dynamic Numeric { get; set; } = "Number";
        public static dynamic Text { get; set; } = "Text";
        public static dynamic Unauthorized { get; set; } = "Unauthorized";
        public static dynamic Value { get; set; } = "Number";
    }
}
