// Stand-in for FPMXLClient.EvdreManagement.DrillDownManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.EvdreManagement
{
    public partial class DrillDownManager
    {
        public static void AfterDrillDown(object arg0, object iD) { }
        public static bool DrillBackEnabled { get; set; }
        public static global::FPMXLClient.OlapUtilities.Member DrillDown(global::Microsoft.Office.Interop.Excel.Range activeCell, bool backward) => default;
        public static bool DrillForwardEnabled { get; set; }
        public static global::Microsoft.Office.Interop.Excel.Application ExcelApplication { get; set; }
        public static void GoBack() { }
        public static void GoForward() { }
    }
}
