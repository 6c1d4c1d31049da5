// Stand-in for FPMXLClient.EvdreManagement.Options.LegacyWorkbookOptions, part of a library of the product that the repository does not hold.
// The options of a workbook's legacy (EVDRE) reports: one set for each workbook, found again for that workbook and kept
// while it is open; Reload reads them again from the workbook's set.
using System.Runtime.CompilerServices;

namespace FPMXLClient.EvdreManagement.Options
{
    public partial class LegacyWorkbookOptions
    {
        private static readonly ConditionalWeakTable<object, LegacyWorkbookOptions> _byWorkbook = new ConditionalWeakTable<object, LegacyWorkbookOptions>();

        private object _workbook;

        public bool EvdreRefreshBySheet { get; set; }
        public bool ExpandOnCVChange { get; set; }
        public bool ExpandOnWorkbookOpen { get; set; }
        public int ExpansionOptions { get; set; }
        public bool RefreshOnOpen { get; set; }
        public dynamic WorkbookMode { get; set; }

        public static LegacyWorkbookOptions RetrieveFromWorkbook(object wb) =>
            wb == null ? new LegacyWorkbookOptions() : _byWorkbook.GetValue(wb, book => new LegacyWorkbookOptions { _workbook = book });

        public void Reload()
        {
            LegacyWorkbookOptions kept;
            if (_workbook == null || !_byWorkbook.TryGetValue(_workbook, out kept) || ReferenceEquals(kept, this))
                return;
            EvdreRefreshBySheet = kept.EvdreRefreshBySheet;
            ExpandOnCVChange = kept.ExpandOnCVChange;
            ExpandOnWorkbookOpen = kept.ExpandOnWorkbookOpen;
            ExpansionOptions = kept.ExpansionOptions;
            RefreshOnOpen = kept.RefreshOnOpen;
            WorkbookMode = kept.WorkbookMode;
        }
    }
}
