// Stand-in for FPMXLClient.DataManager.Conversion.ConversionManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.DataManager.Conversion
{
    public partial class ConversionManager
    {
        public static void newConversionSheet(object dimensionName, global::Microsoft.Office.Interop.Excel._Application application) { }
        public static bool ValidateFormat(global::Microsoft.Office.Interop.Excel._Workbook wb, out string uniqueId) { uniqueId = default; return default; }
    }
}
