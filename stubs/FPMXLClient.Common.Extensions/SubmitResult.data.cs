// Stand-in for FPMXLClient.Common.Extensions.SubmitResult (product library): the result of a submit for one report, which
// src/ hands to automation callers: the report and model, how many values were kept and rejected, and why.
using System.Collections.Generic;
using System.Globalization;

namespace FPMXLClient.Common.Extensions
{
    public partial class SubmitResult
    {
        public string ReportName { get; set; }
        public string Model { get; set; }
        public int SubmitCount { get; set; }
        public List<string> Messages { get; } = new List<string>();

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "{0} ({1}): {2} submitted, {3} rejected", ReportName, Model, SubmitCount, RejectCount)
            + (Messages.Count > 0 ? " - " + string.Join("; ", Messages) : string.Empty);
    }
}
