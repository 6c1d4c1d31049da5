// Stand-in for FPMXLClient.Office.EPMReportManager (the product's report library, not in the repository): a sheet's reports
// kept with its workbook, so that they are found again when it is opened. Each report that is laid out or saved is kept in a
// hidden name of the workbook (EPMReport1, 2, ...) whose text is "sheet|id|connection|totals|page cells|serialization" (the
// serialization of a special copy: its name, where its axes lie and the member ids of their tuples, expanded ones too); a
// deleted report loses its name. The report manager of a sheet reads the names of its sheet once, and makes each report
// again (under its id, at its place) as soon as the connection of the report is open.
using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Common;
using FPMXLClient.ReportManagement;
using Xl = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Office
{
    public partial class EPMReportManager
    {
        private const string SavedPrefix = "EPMReport";

        // The kept reports of the sheet not made again yet (their connection was not open); null until the names are read.
        private List<string[]> _saved;

        private Xl._Workbook Book => Sheet?.Parent as Xl._Workbook;

        private static IEnumerable<KeyValuePair<Xl.Name, string[]>> Saved(Xl._Workbook book) =>
            book.Names.Cast<Xl.Name>().Where(n => n.Name.StartsWith(SavedPrefix, StringComparison.OrdinalIgnoreCase))
                .Select(n => new KeyValuePair<Xl.Name, string[]>(n, Convert.ToString(n.RefersTo).TrimStart('=').Trim('"').Replace("\"\"", "\"").Split(new[] { '|' }, 6)))
                .Where(e => e.Value.Length == 6).ToList();

        private void ForgetSaved(string reportIdent)
        {
            var book = Book;
            if (book != null)
                foreach (var kept in Saved(book).Where(e => string.Equals(e.Value[0], Sheet.Name, StringComparison.OrdinalIgnoreCase) && e.Value[1] == reportIdent))
                    kept.Key.Delete();
        }

        // Keeps the report in a hidden name of the workbook, in place of the one it had.
        private void PersistReport(DynamicReport report)
        {
            var book = Book;
            if (book == null || report?.ConnectionDescriptor == null)
                return;
            ForgetSaved(report.ReportIdent);
            string text = string.Join("|", Sheet.Name, report.ReportIdent, report.ConnectionDescriptor.GetPersistName(),
                report.ReportOptions.TotalAtTheLeft + "," + report.ReportOptions.TotalsAtTheTop,
                string.Join(";", report.FilterAxis.Select(h => h.Cell == null ? string.Empty : h.Cell.GetRow() + "," + h.Cell.GetCol())),
                ((IDynamicReport)report).GetSerialisation().Replace("\r", string.Empty).Replace("\n", string.Empty));
            KeptOptions.Keep(book, KeptOptions.FreeName(book, SavedPrefix), text);
        }

        // Makes again the kept reports of the sheet whose connection is open (the names are read on the first call).
        internal void LoadSavedReports()
        {
            if (_saved == null)
                _saved = Book == null ? new List<string[]>() : Saved(Book).Select(e => e.Value).Where(e => string.Equals(e[0], Sheet.Name, StringComparison.OrdinalIgnoreCase)).ToList();
            foreach (var entry in _saved.ToList())
            {
                var descriptor = ConnectionDescriptor.BuildFromName(entry[2]);
                if (!global::FPMXLClient.Connection.ConnectionManager.IsConnectionOpened(descriptor))
                    continue;
                _saved.Remove(entry);
                var application = global::FPMXLClient.Connection.ConnectionManager.GetConnection(descriptor)?.GetApplication(descriptor.GetApplicationName()) as global::FPMXLClient.OlapUtilities.OlapApplication;
                var report = DynamicReport.FromSerialisation(entry[5]);
                report.ReportIdent = entry[1];
                report.ConnectionDescriptor = descriptor;
                report.OlapApplication = application;
                report.ApplicationName = application?.ApplicationName ?? descriptor.GetApplicationName();
                report.PersistHelper = new global::FPMXLClient.Persistence.PersistHelper(Document);
                report.Document = Document;
                report.PlaceSaved(application);
                var totals = entry[3].Split(',');
                report.ReportOptions.TotalAtTheLeft = totals[0] == bool.TrueString;
                report.ReportOptions.TotalsAtTheTop = totals.Length > 1 && totals[1] == bool.TrueString;
                var cells = entry[4].Split(';').Select(c => c.Split(',')).ToList();
                for (int i = 0; i < report.FilterAxis.Count && i < cells.Count; i++)
                    report.FilterAxis[i].Cell = cells[i].Length == 2 ? new Cell(int.Parse(cells[i][0]), int.Parse(cells[i][1])) : null;
                report.LayoutSaved();
                Keep(report);
            }
        }
    }
}
