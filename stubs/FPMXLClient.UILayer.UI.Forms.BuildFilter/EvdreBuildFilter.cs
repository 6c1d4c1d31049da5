// Stand-in for FPMXLClient.UILayer.UI.Forms.BuildFilter.EvdreBuildFilter, part of a library of the product that the repository does not hold:
// the dialog that builds an EVDRE filter; src/ shows it through UIHelper.ShowDialog and reads the filter it built.
using System;

namespace FPMXLClient.UILayer.UI.Forms.BuildFilter
{
    public partial class EvdreBuildFilter : System.Windows.Forms.Form
    {
        public string Filter { get; set; }
        public void Initialize(global::FPMXLClient.ReportManagement.EvdreExpansionBaseElement expElement) { }
    }
}
