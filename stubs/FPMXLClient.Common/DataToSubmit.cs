// Stand-in for FPMXLClient.Common.DataToSubmit, part of a library of the product that the repository does not hold.
// The changed input cells that a submit collects from the reports of a sheet (EPMExcelSheet.submit.cs), each with its
// report, its place in the report's data area and its tuple. The confirmation names how many values go to which model;
// SubmitData sends them, by report, through the report's connection to the local server (LocalServer.Values.cs): a
// value that is not a number is rejected; a report whose connection is not open is refused (the whole submit when no
// report's connection is open). A transfer only (ForTransferOnly) sends the values of BW queries to their
// planning session and nothing else.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Common.CustomEventArgs;
using FPMXLClient.Common.Extensions;

namespace FPMXLClient.Common
{
    public partial class DataToSubmit
    {
        // A changed input cell: its report, its row and column in the report's data area, its tuple and its value.
        public sealed class Entry
        {
            public global::FPMXLClient.ReportManagement.DynamicReport Report { get; set; }
            public int Row { get; set; }
            public int Column { get; set; }
            public EpmTuple Tuple { get; set; }
            public object Value { get; set; }
            public string Address { get; set; }
        }

        private readonly List<Entry> _entries = new List<Entry>();

        public DataToSubmit() { CheckDataCache = true; }
        public DataToSubmit(bool transferOnly, bool checkDataCache) { ForTransferOnly = transferOnly; CheckDataCache = checkDataCache; }

        public bool CheckDataCache { get; }
        public IList<Entry> Entries => _entries;
        public int DataCount { get => _entries.Count; set { } }
        public bool ForTransferOnly { get; set; }

        public void Add(Entry entry) => _entries.Add(entry);

        private IEnumerable<Entry> ToSend => _entries.Where(e => !ForTransferOnly || e.Report.ConnectionDescriptor.IsFireFly());

        // The confirmation text; hasData tells whether there is anything to submit.
        public string GetConfirmationMessage(out bool hasData)
        {
            var byModel = ToSend.GroupBy(e => e.Report.ConnectionDescriptor.GetApplicationName()).ToList();
            hasData = byModel.Count > 0;
            if (!hasData)
                return "There is no data to save.";
            return (ForTransferOnly ? "Transfer " : "Save ") + string.Join(", ", byModel.Select(g => g.Count().ToString(CultureInfo.InvariantCulture) + " value(s) to " + g.Key)) + "?";
        }

        // Asks the user to confirm the submit; says so and answers false when there is nothing to submit.
        public bool ConfirmSubmit()
        {
            var message = GetConfirmationMessage(out var hasData);
            if (!hasData)
            {
                MessageBoxControler.Show(message, "Save Data", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return MessageBoxControler.Show(message, "Save Data", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        public static event System.EventHandler<LoadBoxEventArgs> LoadingUIHide;
        public static event System.EventHandler<LoadBoxEventArgs> LoadingUIShow;

        // Sends the values, report by report, and answers a result for each report: what was kept and what was rejected, or
        // that its connection is not open.
        public System.Collections.ObjectModel.ReadOnlyCollection<SubmitResult> SubmitData()
        {
            var results = new List<SubmitResult>();
            var refusals = new List<global::FPMXLClient.Connection.InvalidConnectionException>();
            LoadingUIShow?.Invoke(this, new LoadBoxEventArgs());
            try
            {
                foreach (var report in ToSend.GroupBy(e => e.Report))
                {
                    var descriptor = report.Key.ConnectionDescriptor;
                    var result = new SubmitResult { ReportName = report.Key.Name, Model = descriptor.GetApplicationName(), HasErrors = false };
                    try
                    {
                        foreach (var entry in report)
                        {
                            if (!global::FPMXLClient.ReportManagement.DynamicReport.TryReadNumber(entry.Value, out var number))
                            {
                                result.RejectCount++;
                                result.Messages.Add(entry.Address + ": " + Convert.ToString(entry.Value, CultureInfo.InvariantCulture) + " is not a number");
                                continue;
                            }
                            global::FPMXLClient.Connection.LocalServer.WriteValue(descriptor, global::FPMXLClient.Connection.LocalServer.MembersOf(entry.Tuple), number == null ? (decimal?)null : (decimal)number.Value);
                            result.SubmitCount++;
                        }
                        if (!ForTransferOnly && global::FPMXLClient.Connection.ConnectionManager.TryGetConnection(descriptor) is global::FPMXLClient.Connection.FireflyConnection firefly)
                            firefly.CommitSession();
                    }
                    catch (global::FPMXLClient.Connection.InvalidConnectionException refusal)
                    {
                        // Its connection is not open: nothing of the report was written; its result says why, and its cells,
                        // left out of what was sent (UpdateReportsDataCache), stay changes to send once it is open again.
                        result.Messages.Add(refusal.Message);
                        _entries.RemoveAll(e => e.Report == report.Key);
                        refusals.Add(refusal);
                    }
                    results.Add(result);
                }
                // The submit is refused as a whole when no report's connection is open.
                if (refusals.Count > 0 && refusals.Count == results.Count)
                    throw refusals[0];
            }
            finally
            {
                LoadingUIHide?.Invoke(this, new LoadBoxEventArgs());
            }
            return results.AsReadOnly();
        }

        // The worksheet functions keep no data cache here: they read the server on each calculation.
        public void UpdateEVFunctionDataCaches() { }
    }
}
