// Stand-in for FPMXLClient.Common.DataValueType, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class DataValueType
    {
        public static dynamic DataValueErrorCell { get; set; }
        public static dynamic DateMember { get; set; }
        public static dynamic Empty { get; set; }
        public static dynamic Number { get; set; }
        public static dynamic Numeric { get; set; }
        public static dynamic Text { get; set; }
        public static dynamic Unauthorized { get; set; }
        public static dynamic Value { get; set; }
    }
}
