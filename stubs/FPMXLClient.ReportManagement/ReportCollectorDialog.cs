// Stand-in for FPMXLClient.ReportManagement.ReportCollectorDialog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class ReportCollectorDialog : System.Windows.Forms.Form
    {
        public ReportCollectorDialog(object migrationConnection) {  }
        public global::FPMXLClient.Connection.BPC10FolderPath BPC10FolderPath { get; set; }
        public UIReportsCollectorResult ReportCollectionParameters { get; set; }
    }
}
