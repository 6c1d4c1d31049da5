// Stand-in for FPMXLClient.Common.DataValue, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class DataValue
    {
        public DataValue(object strVal) {  }
        public string DataValueErrorDescription { get; set; }
        public object GetValue(object visualizeUnauthorizedCells) => default;
        public object GetValue() => default;
        public object ToString() => default;
        public dynamic Type { get; set; }
        public decimal? Value { get; set; }
        public string ValueString { get; set; }
    }
}
