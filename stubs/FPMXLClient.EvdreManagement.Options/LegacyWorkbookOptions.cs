// Stand-in for FPMXLClient.EvdreManagement.Options.LegacyWorkbookOptions, part of a library of the product that the repository does not hold.
// The options of a workbook's legacy (EVDRE) reports: one set for each workbook, found again for that workbook and kept
// while it is open; Save keeps them in the workbook's hidden name EPMLegacyWorkbookOptions, from which they are read
// when first asked for (such as after the book is opened); Reload reads them again from it.
using System.Runtime.CompilerServices;
using FPMXLClient.ReportManagement;
using Xl = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.EvdreManagement.Options
{
    public partial class LegacyWorkbookOptions
    {
        private const string KeptName = "EPMLegacyWorkbookOptions";

        private static readonly ConditionalWeakTable<object, LegacyWorkbookOptions> _byWorkbook = new ConditionalWeakTable<object, LegacyWorkbookOptions>();

        private object _workbook;

        public bool EvdreRefreshBySheet { get; set; }
        public bool ExpandOnCVChange { get; set; }
        public bool ExpandOnWorkbookOpen { get; set; }
        public int ExpansionOptions { get; set; }
        public bool RefreshOnOpen { get; set; }
        public dynamic WorkbookMode { get; set; }

        public static LegacyWorkbookOptions RetrieveFromWorkbook(object wb)
        {
            if (wb == null)
                return new LegacyWorkbookOptions();
            return _byWorkbook.GetValue(wb, book =>
            {
                var options = new LegacyWorkbookOptions { _workbook = book };
                options.Reload();
                return options;
            });
        }

        public void Reload()
        {
            if (_workbook == null)
                return;
            KeptOptions.Reset(this, new LegacyWorkbookOptions());
            foreach (var kept in KeptOptions.Texts(_workbook as Xl._Workbook, KeptName))
                KeptOptions.Read(this, kept.Value);
        }

        internal void Save()
        {
            if (_workbook is Xl._Workbook book)
                KeptOptions.Keep(book, KeptName, KeptOptions.Write(this, new LegacyWorkbookOptions()));
        }
    }
}
