// Stand-in for FPMXLClient.XLServices.Table.LogPreviewDialog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.XLServices.Table
{
    public partial class LogPreviewDialog : System.Windows.Forms.Form
    {
        public LogPreviewDialog() {  }
    }
}
