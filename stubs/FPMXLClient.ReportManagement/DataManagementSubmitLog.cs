// Stand-in for FPMXLClient.ReportManagement.DataManagementSubmitLog, part of a library of the product that the repository does not hold.
// The log of a submit: a line for each report's result (what was kept, what was rejected and why), closed with OK.
using System;
using System.Linq;
using System.Windows.Forms;

namespace FPMXLClient.ReportManagement
{
    public partial class DataManagementSubmitLog
    {
        public DataManagementSubmitLog(System.Collections.ObjectModel.ReadOnlyCollection<global::FPMXLClient.Common.Extensions.SubmitResult> results)
        {
            Text = "Save Data";
            var ok = new Button { Name = "OK", Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            var list = new ListBox { Name = "Results", Dock = DockStyle.Fill };
            list.Items.AddRange(results.Select(r => (object)r.ToString()).ToArray());
            Controls.Add(list);
            Controls.Add(ok);
            AcceptButton = ok;
        }
    }
}
