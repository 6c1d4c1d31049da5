// Stand-in for FPMXLClient.DataManagerReportLayout.Forms.AdvancedModifyScriptDialog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.DataManagerReportLayout.Forms
{
    public partial class AdvancedModifyScriptDialog : System.Windows.Forms.Form
    {
        public AdvancedModifyScriptDialog() {  }
    }
}
