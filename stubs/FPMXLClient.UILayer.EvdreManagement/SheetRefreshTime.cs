// Stand-in for FPMXLClient.UILayer.EvdreManagement.SheetRefreshTime, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.EvdreManagement
{
    public partial class SheetRefreshTime
    {
        public SheetRefreshTime(global::Microsoft.Office.Interop.Excel._Worksheet sheet) {  }
        public bool Exists { get; set; }
        public dynamic RefreshTime { get; set; }
    }
}
