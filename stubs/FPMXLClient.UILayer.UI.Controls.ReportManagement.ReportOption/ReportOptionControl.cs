// Stand-in for FPMXLClient.UILayer.UI.Controls.ReportManagement.ReportOption.ReportOptionControl, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.UI.Controls.ReportManagement.ReportOption
{
    public partial class ReportOptionControl : System.Windows.Forms.UserControl
    {
        public ReportOptionControl() {  }
        public void Clean() { }
        public void IntitializeFromReportOptions(global::FPMXLClient.OlapUtilities.IOlapApplication application, global::FPMXLClient.Office.DocumentConnectionDesc doc, global::FPMXLClient.ReportManagement.ReportOptions reportOptions, object canMixHierarchyMembers, global::FPMXLClient.ReportManagement.IDynamicReport report) { }
        public global::FPMXLClient.ReportManagement.ReportOptions ReportOptions { get; set; }
        public void SaveReportOption() { }
    }
}
