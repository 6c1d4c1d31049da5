// Stand-in for FPMXLClient.ReportManagement.Dynamic.FormattingSheetMemberPropertySelectorDialog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement.Dynamic
{
    public partial class FormattingSheetMemberPropertySelectorDialog : System.Windows.Forms.Form
    {
        public FormattingSheetMemberPropertySelectorDialog() {  }
    }
}
