// Stand-in for FPMXLClient.Common.DataValue, part of a library of the product that the repository does not hold.
// A value: a number or a text, empty when there is none (read in DataValue.type.cs); it keeps what is set on it.
using System;

namespace FPMXLClient.Common
{
    public partial class DataValue
    {
        public DataValue(object strVal) { Read(strVal); }
        public string DataValueErrorDescription { get; set; }
        public object GetValue(object visualizeUnauthorizedCells) => GetValue();
        public object GetValue() => Value.HasValue ? (object)Value.Value : ValueString;
        public object ToString() => Convert.ToString(GetValue(), System.Globalization.CultureInfo.InvariantCulture);
        public dynamic Type { get; set; }
        public decimal? Value { get; set; }
        public string ValueString { get; set; }
    }
}
