// Stand-in for FPMXLClient.RibbonExtension.SubmissionValidationController, part of a library of the product that the repository does not hold.
// Checks the data a submit of the active sheet would send (EPMExcelSheet.submit.cs) against the server's validation
// rules (LocalServer.Workstatus.cs), a value that is no number being refused too, and tells the user what it found.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace FPMXLClient.RibbonExtension
{
    public partial class SubmissionValidationController
    {
        public static void ValidateSubmission()
        {
            var sheet = global::FPMXLClient.Office.OfficeApplicationManager.OfficeApplication.TryGetActiveContainer() as global::FPMXLClient.Office.EPMExcelSheet;
            var data = new global::FPMXLClient.Common.DataToSubmit();
            sheet?.GetAllDataToSubmit(data, false);
            var problems = new List<string>();
            foreach (var entry in data.Entries)
            {
                if (!global::FPMXLClient.ReportManagement.DynamicReport.TryReadNumber(entry.Value, out var number))
                    problems.Add(entry.Address + ": " + System.Convert.ToString(entry.Value, CultureInfo.InvariantCulture) + " is not a number");
                else if (number != null)
                    problems.AddRange(global::FPMXLClient.Connection.LocalServer.CheckValidationRules(entry.Report.ConnectionDescriptor, global::FPMXLClient.Connection.LocalServer.MembersOf(entry.Tuple), (decimal)number.Value)
                        .Select(rule => entry.Address + ": " + rule));
            }
            var message = problems.Count == 0
                ? string.Format(CultureInfo.InvariantCulture, "The data to save is valid ({0} value(s) checked).", data.DataCount)
                : "The data to save breaks these rules:\n" + string.Join("\n", problems);
            global::FPMXLClient.Common.MessageBoxControler.Show(message, "Validate Data", MessageBoxButtons.OK, problems.Count == 0 ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
        }
    }
}
