// Stand-in for FPMXLClient.Connection.ApplicationConnection.Model.DeleteReportDialog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection.ApplicationConnection.Model
{
    public partial class DeleteReportDialog : System.Windows.Forms.Form
    {
        public DeleteReportDialog(global::FPMXLClient.Office.EPMReportManager activeEpmReportManager) {  }
        public dynamic HasToClearAllCells { get; set; }
        public dynamic ReportIdentToDelete { get; set; }
    }
}
