// Stand-in for FPMXLClient.Common.DataValue (product library): the kind of the value a data value is made from, as a
// cell holds it: none or an empty text is Empty, a number (or a text that reads as one) is a Number, any other text is Text.
using System;
using System.Globalization;

namespace FPMXLClient.Common
{
    public partial class DataValue
    {
        private void Read(object value)
        {
            ValueString = value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
            if (string.IsNullOrEmpty(ValueString))
                Type = DataValueType.Empty;
            else if (decimal.TryParse(ValueString, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
            {
                Type = DataValueType.Number;
                Value = number;
            }
            else
                Type = DataValueType.Text;
        }
    }
}
