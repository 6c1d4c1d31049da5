// Stand-in for FPMXLClient.DataManager.Conversion.NewConversionSheet, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.DataManager.Conversion
{
    public partial class NewConversionSheet
    {
        public string DimensionName { get; set; }
    }
}
