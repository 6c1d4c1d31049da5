// Stand-in for FPMXLClient.EvdreManagement.EvdreDataCacheManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.EvdreManagement
{
    public partial class EvdreDataCacheManager
    {
        public static bool IsDataCacheSheet(object worksheet) => default;
        public static void LoadDataCache(global::Microsoft.Office.Interop.Excel.Workbook arg0) { }
    }
}
