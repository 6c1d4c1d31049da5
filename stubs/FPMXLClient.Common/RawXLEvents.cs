// Stand-in for FPMXLClient.Common.RawXLEvents, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses. SetupConnection(app) subscribes to the host's application events
// (Microsoft.Office.Interop.Excel.AppEvents_Event) and forwards each one to the matching xl* event; RemoveConnection
// unsubscribes. With DisableEventsIfEmbedded set, nothing is forwarded while the add-in runs embedded.
using System;
using Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Common
{
    public partial class RawXLEvents
    {
        private AppEvents_Event _source;

        public RawXLEvents() {  }
        public bool DisableEventsIfEmbedded { get; set; }

        private bool Forward => !(DisableEventsIfEmbedded && AddInConfiguration.RunningEmbedded);

        public void SetupConnection(object application)
        {
            RemoveConnection();
            _source = application as AppEvents_Event;
            if (_source == null) return;
            _source.SheetChange += OnSheetChange;
            _source.SheetBeforeDoubleClick += OnSheetBeforeDoubleClick;
            _source.SheetBeforeRightClick += OnSheetBeforeRightClick;
            _source.SheetActivate += OnSheetActivate;
            _source.SheetSelectionChange += OnSheetSelectionChange;
            _source.SheetCalculate += OnSheetCalculate;
            _source.AfterCalculate += OnAfterCalculate;
            _source.WorkbookBeforeSave += OnWorkbookBeforeSave;
            _source.WorkbookBeforeClose += OnWorkbookBeforeClose;
            _source.WorkbookActivate += OnWorkbookActivate;
            _source.WorkbookDeactivate += OnWorkbookDeactivate;
            _source.WorkbookOpen += OnWorkbookOpen;
            _source.NewWorkbook += OnNewWorkbook;
        }

        public void RemoveConnection()
        {
            if (_source == null) return;
            _source.SheetChange -= OnSheetChange;
            _source.SheetBeforeDoubleClick -= OnSheetBeforeDoubleClick;
            _source.SheetBeforeRightClick -= OnSheetBeforeRightClick;
            _source.SheetActivate -= OnSheetActivate;
            _source.SheetSelectionChange -= OnSheetSelectionChange;
            _source.SheetCalculate -= OnSheetCalculate;
            _source.AfterCalculate -= OnAfterCalculate;
            _source.WorkbookBeforeSave -= OnWorkbookBeforeSave;
            _source.WorkbookBeforeClose -= OnWorkbookBeforeClose;
            _source.WorkbookActivate -= OnWorkbookActivate;
            _source.WorkbookDeactivate -= OnWorkbookDeactivate;
            _source.WorkbookOpen -= OnWorkbookOpen;
            _source.NewWorkbook -= OnNewWorkbook;
            _source = null;
        }

        private void OnSheetChange(object sh, Range target) { if (Forward) xlSheetChange?.Invoke(sh, target); }
        private void OnSheetBeforeDoubleClick(object sh, Range target, ref bool cancel) { if (Forward) xlSheetBeforeDoubleClick?.Invoke(sh, target, ref cancel); }
        private void OnSheetBeforeRightClick(object sh, Range target, ref bool cancel) { if (Forward) xlSheetBeforeRightClick?.Invoke(sh, target, ref cancel); }
        private void OnSheetActivate(object sh) { if (Forward) xlSheetActivate?.Invoke(sh); }
        private void OnSheetSelectionChange(object sh, Range target) { if (Forward) xlSheetSelectionChange?.Invoke(sh, target); }
        private void OnSheetCalculate(object sh) { if (Forward) xlSheetCalculate?.Invoke(sh); }
        private void OnAfterCalculate() { if (Forward) xlAfterCalculate?.Invoke(); }
        private void OnWorkbookBeforeSave(Workbook wb, bool saveAsUI, ref bool cancel) { if (Forward) xlWorkbookBeforeSave?.Invoke(wb, saveAsUI, ref cancel); }
        private void OnWorkbookBeforeClose(Workbook wb, ref bool cancel) { if (Forward) xlWorkbookBeforeClose?.Invoke(wb, ref cancel); }
        private void OnWorkbookActivate(Workbook wb) { if (Forward) xlWorkbookActivate?.Invoke(wb); }
        private void OnWorkbookDeactivate(Workbook wb) { if (Forward) xlWorkbookDeactivate?.Invoke(wb); }
        private void OnWorkbookOpen(Workbook wb) { if (Forward) xlWorkbookOpen?.Invoke(wb); }
        private void OnNewWorkbook(Workbook wb) { if (Forward) xlNewWorkbook?.Invoke(wb); }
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
