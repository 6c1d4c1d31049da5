// Stand-in for FPMXLClient.Common.DataValue, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; the value it is made from is read in DataValue.type.cs.
using System;

namespace FPMXLClient.Common
{
    public partial class DataValue
    {
        public DataValue(object strVal) { Read(strVal); }
        public string DataValueErrorDescription { get; set; }
        public object GetValue(object visualizeUnauthorizedCells) => GetValue();
        public object GetValue() => Type == DataValueType.Number ? (object)Value : ValueString;
        public object ToString() => default;
        public dynamic Type { get; set; }
        public decimal? Value { get; set; }
        public string ValueString { get; set; }
    }
}
