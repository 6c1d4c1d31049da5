// Stand-in for FPMXLClient.ReportManagement.EPMExcelWorkBookManager, part of a library of the product that the repository does not hold.
// This part keeps the workbooks that the user put offline (WorkOfflineButton, GoOffline) until they go online again or
// the user logs off; the WorkOfflineButton shows whether the workbook changed last is offline.
using System.Collections.Generic;
using Microsoft.Office.Interop.Excel;

namespace FPMXLClient.ReportManagement
{
    public partial class EPMExcelWorkBookManager
    {
        private static readonly List<_Workbook> OfflineWorkbooks = new List<_Workbook>();

        public static void ChangeWorkBookOnlineState(bool setOnline, _Workbook iswb)
        {
            if (iswb == null)
                return;
            lock (OfflineWorkbooks)
            {
                OfflineWorkbooks.Remove(iswb);
                if (!setOnline)
                    OfflineWorkbooks.Add(iswb);
            }
            global::FPMXLClient.RibbonUtilies.RibbonActionManager.SetPressed("WorkOfflineButton", !setOnline);
        }

        public static void ClearOfflineWorkbooks()
        {
            lock (OfflineWorkbooks)
                OfflineWorkbooks.Clear();
        }

        public static bool UserPutWorkbookOffline(_Workbook workbook) => WorkbookIsOffline(workbook);

        public static bool WorkbookIsOffline(_Workbook workbook)
        {
            lock (OfflineWorkbooks)
                return workbook != null && OfflineWorkbooks.Contains(workbook);
        }
    }
}
