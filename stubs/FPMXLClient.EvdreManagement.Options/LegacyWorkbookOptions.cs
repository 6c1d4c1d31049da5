// Stand-in for FPMXLClient.EvdreManagement.Options.LegacyWorkbookOptions, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.EvdreManagement.Options
{
    public partial class LegacyWorkbookOptions
    {
        public bool EvdreRefreshBySheet { get; set; }
        public bool ExpandOnCVChange { get; set; }
        public bool ExpandOnWorkbookOpen { get; set; }
        public bool RefreshOnOpen { get; set; }
        public static dynamic RetrieveFromWorkbook(object wb) => default;
        public dynamic WorkbookMode { get; set; }
    }
}
