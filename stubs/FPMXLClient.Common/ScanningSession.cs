// Stand-in for FPMXLClient.Common.ScanningSession, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class ScanningSession
    {
        public static System.Collections.Generic.List<global::Microsoft.Office.Interop.Excel.Range> GetAreas(global::Microsoft.Office.Interop.Excel.Range rangeToConvert) => default;
    }
}
