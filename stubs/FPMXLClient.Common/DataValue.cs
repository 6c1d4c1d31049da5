// Stand-in for FPMXLClient.Common.DataValue, part of a library of the product that the repository does not hold.
// A value: a number (Type Value) or a text, empty when there is none; it keeps what is set on it.
using System;

namespace FPMXLClient.Common
{
    public partial class DataValue
    {
        public DataValue(object strVal)
        {
            if (strVal is double || strVal is decimal || strVal is int || strVal is float || strVal is long)
            {
                Value = Convert.ToDecimal(strVal, System.Globalization.CultureInfo.InvariantCulture);
                Type = DataValueType.Value;
            }
            else
            {
                ValueString = strVal == null ? null : Convert.ToString(strVal, System.Globalization.CultureInfo.InvariantCulture);
                Type = string.IsNullOrEmpty(ValueString) ? DataValueType.Empty : DataValueType.Text;
            }
        }
        public string DataValueErrorDescription { get; set; }
        public object GetValue(object visualizeUnauthorizedCells) => GetValue();
        public object GetValue() => Value.HasValue ? (object)Value.Value : ValueString;
        public object ToString() => Convert.ToString(GetValue(), System.Globalization.CultureInfo.InvariantCulture);
        public dynamic Type { get; set; }
        public decimal? Value { get; set; }
        public string ValueString { get; set; }
    }
}
