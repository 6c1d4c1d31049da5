// Stand-in for FPMXLClient.Common.ScanningSession, part of a library of the product that the repository does not hold.
// The areas of a range (each block of adjacent cells it is made of), as the member recognition splits a selection.
using System;

namespace FPMXLClient.Common
{
    public partial class ScanningSession
    {
        public static System.Collections.Generic.List<global::Microsoft.Office.Interop.Excel.Range> GetAreas(global::Microsoft.Office.Interop.Excel.Range rangeToConvert)
        {
            var areas = new System.Collections.Generic.List<global::Microsoft.Office.Interop.Excel.Range>();
            if (rangeToConvert != null)
                foreach (global::Microsoft.Office.Interop.Excel.Range area in rangeToConvert.Areas)
                    areas.Add(area);
            return areas;
        }
    }
}
