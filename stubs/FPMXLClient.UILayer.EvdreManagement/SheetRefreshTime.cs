// Stand-in for FPMXLClient.UILayer.EvdreManagement.SheetRefreshTime, part of a library of the product that the repository does not hold.
// The time (its ticks) of the last refresh of a sheet's reports, kept for as long as the sheet lives; a refresh records it.
using System;
using System.Runtime.CompilerServices;

namespace FPMXLClient.UILayer.EvdreManagement
{
    public partial class SheetRefreshTime
    {
        private static readonly ConditionalWeakTable<object, StrongBox<long>> Times = new ConditionalWeakTable<object, StrongBox<long>>();

        public SheetRefreshTime(global::Microsoft.Office.Interop.Excel._Worksheet sheet)
        {
            StrongBox<long> time;
            if (sheet != null && Times.TryGetValue(sheet, out time))
            {
                Exists = true;
                RefreshTime = time.Value;
            }
        }
        public bool Exists { get; set; }
        public dynamic RefreshTime { get; set; }

        // Records now as the sheet's last refresh.
        internal static void Record(global::Microsoft.Office.Interop.Excel._Worksheet sheet)
        {
            if (sheet == null)
                return;
            Times.Remove(sheet);
            Times.Add(sheet, new StrongBox<long>(DateTime.Now.Ticks));
        }
    }
}
