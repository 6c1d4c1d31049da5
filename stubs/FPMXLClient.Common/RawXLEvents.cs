// Stand-in for FPMXLClient.Common.RawXLEvents, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class RawXLEvents
    {
        public RawXLEvents() {  }
        public bool DisableEventsIfEmbedded { get; set; }
        public void RemoveConnection() { }
        public void SetupConnection(object arg0) { }
        public event RawXLEvents.DAfterCalculate xlAfterCalculate;
        public event RawXLEvents.DNewWorkbook xlNewWorkbook;
        public event RawXLEvents.DSheetActivate xlSheetActivate;
        public event RawXLEvents.DSheetBeforeDoubleClick xlSheetBeforeDoubleClick;
        public event RawXLEvents.DSheetBeforeRightClick xlSheetBeforeRightClick;
        public event RawXLEvents.DSheetCalculate xlSheetCalculate;
        public event RawXLEvents.DSheetChange xlSheetChange;
        public event RawXLEvents.DSheetSelectionChange xlSheetSelectionChange;
        public event RawXLEvents.DWorkbookActivate xlWorkbookActivate;
        public event RawXLEvents.DWorkbookBeforeClose xlWorkbookBeforeClose;
        public event RawXLEvents.DWorkbookBeforeSave xlWorkbookBeforeSave;
        public event RawXLEvents.DWorkbookDeactivate xlWorkbookDeactivate;
        public event RawXLEvents.DWorkbookOpen xlWorkbookOpen;
        public delegate void DSheetChange(object Sh, global::Microsoft.Office.Interop.Excel.Range Target);
        public delegate void DSheetBeforeDoubleClick(object Sh, global::Microsoft.Office.Interop.Excel.Range target, ref bool Cancel);
        public delegate void DSheetBeforeRightClick(object Sh, global::Microsoft.Office.Interop.Excel.Range Target, ref bool Cancel);
        public delegate void DSheetActivate(object Sh);
        public delegate void DSheetSelectionChange(object Sh, global::Microsoft.Office.Interop.Excel.Range Target);
        public delegate void DAfterCalculate();
        public delegate void DWorkbookBeforeSave(global::Microsoft.Office.Interop.Excel._Workbook workbook, bool saveAsUI, ref bool Cancel);
        public delegate void DWorkbookBeforeClose(global::Microsoft.Office.Interop.Excel._Workbook workbook, ref bool cancel);
        public delegate void DWorkbookActivate(global::Microsoft.Office.Interop.Excel._Workbook workbook);
        public delegate void DWorkbookOpen(global::Microsoft.Office.Interop.Excel._Workbook workbook);
        public delegate void DWorkbookDeactivate(global::Microsoft.Office.Interop.Excel._Workbook workbook);
        public delegate void DNewWorkbook(global::Microsoft.Office.Interop.Excel._Workbook workbook);
        public delegate void DSheetCalculate(object Sh);
    }
}
