// Stand-in for FPMXLClient.ReportManagement.Dynamic_Formatting.FormattingSheetDimensionSelectorDialog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement.Dynamic_Formatting
{
    public partial class FormattingSheetDimensionSelectorDialog : System.Windows.Forms.Form
    {
        public FormattingSheetDimensionSelectorDialog() {  }
        public global::FPMXLClient.OlapUtilities.Element ResultElement { get; set; }
    }
}
