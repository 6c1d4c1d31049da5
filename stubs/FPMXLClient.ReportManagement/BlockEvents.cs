// Stand-in for FPMXLClient.ReportManagement.BlockEvents, part of a library of the product that the repository does not hold.
// Block silences the Excel application's events (EnableEvents off, as the add-in's own writes to cells must not reach its
// event handlers again) and marks them blocked for the Word and PowerPoint handlers; Unblock gives back the state it found.
using System;
using FPMXLClient.Office;

namespace FPMXLClient.ReportManagement
{
    public partial class BlockEvents
    {
        private bool _blocking;
        private bool _enabledBefore;
        private bool _blockedBefore;
        private Microsoft.Office.Interop.Excel._Application _excel;

        public BlockEvents() {  }
        public void Block()
        {
            if (_blocking)
                return;
            _blocking = true;
            _blockedBefore = Blocked;
            Blocked = true;
            _excel = OfficeApplicationManager.TryGetExcelApplication();
            if (_excel != null)
            {
                _enabledBefore = _excel.EnableEvents;
                _excel.EnableEvents = false;
            }
        }
        public static bool Blocked { get; set; }
        public void Unblock()
        {
            if (!_blocking)
                return;
            _blocking = false;
            Blocked = _blockedBefore;
            if (_excel != null)
                _excel.EnableEvents = _enabledBefore;
        }
        public void Unblock(bool arg0) => Unblock();
    }
}
