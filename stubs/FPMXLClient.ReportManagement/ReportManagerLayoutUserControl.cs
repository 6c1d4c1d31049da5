// Stand-in for FPMXLClient.ReportManagement.ReportManagerLayoutUserControl, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class ReportManagerLayoutUserControl : System.Windows.Forms.UserControl
    {
        public ReportManagerLayoutUserControl() {  }
        public event System.EventHandler AxisOwnerChanged;
        public IDynamicReport BuildReport() => default;
        public void Clean() { }
        public dynamic Engine { get; set; }
        public event System.EventHandler HierarchyUsageChanged;
        public void Init(global::FPMXLClient.Common.ConnectionDescriptor _connectionDescriptor, global::FPMXLClient.OlapUtilities.IOlapApplication application, IDynamicReport _report) { }
        public dynamic IsReportCreatable { get; set; }
        public string KeyDate { get; set; }
        public event System.EventHandler KeyDateChanged;
        public void UpdateReport(IDynamicReport _report) { }
    }
}
