// Stand-in for FPMXLClient.EvdreManagement.Options.LegacyWorkbookOptions, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values. Each workbook has its
// legacy options, kept while the workbook lives (Reload has no other store to read them from).
using System;

namespace FPMXLClient.EvdreManagement.Options
{
    public partial class LegacyWorkbookOptions
    {
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, LegacyWorkbookOptions> Options = new System.Runtime.CompilerServices.ConditionalWeakTable<object, LegacyWorkbookOptions>();

        public bool EvdreRefreshBySheet { get; set; }
        public bool ExpandOnCVChange { get; set; }
        public bool ExpandOnWorkbookOpen { get; set; }
        public int ExpansionOptions { get; set; }
        public bool RefreshOnOpen { get; set; }
        public void Reload() { }
        public static dynamic RetrieveFromWorkbook(object wb) => wb == null ? null : Options.GetValue(wb, w => new LegacyWorkbookOptions());
        public dynamic WorkbookMode { get; set; }
    }
}
