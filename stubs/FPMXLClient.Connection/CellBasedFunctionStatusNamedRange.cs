// Stand-in for FPMXLClient.Connection.CellBasedFunctionStatusNamedRange, part of a library of the product that the repository does not hold.
// Whether a sheet holds cache, EV or EVDRE functions, as src records it after a calculation: Save keeps it in a hidden name of the
// workbook (EPMCellBasedFunctions1, 2, ...) whose text is "sheet|cache,EV,EVDRE", read back when the sheet's status is made, so that
// a refresh of the sheet computes its functions again (EPMReportManager), in a saved book too. What was never recorded answers false.
using System;
using System.Linq;
using FPMXLClient.ReportManagement;
using Xl = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Connection
{
    public partial class CellBasedFunctionStatusNamedRange
    {
        private const string KeptPrefix = "EPMCellBasedFunctions";
        private readonly Xl._Worksheet _sheet;

        public CellBasedFunctionStatusNamedRange(global::Microsoft.Office.Interop.Excel._Worksheet worksheet)
        {
            _sheet = worksheet;
            string kept = Kept().Value;
            var flags = kept?.Substring(kept.LastIndexOf('|') + 1).Split(',');
            if (flags?.Length == 3)
            {
                HasCacheFunctions = flags[0] == bool.TrueString;
                HasEVFunctions = flags[1] == bool.TrueString;
                HasEVDREFunctions = flags[2] == bool.TrueString;
            }
        }
        public bool? HasCacheFunctions { get; set; } = false;
        public bool? HasEVDREFunctions { get; set; } = false;
        public bool? HasEVFunctions { get; set; } = false;

        // Whether any of them was recorded.
        internal bool HasFunctions => HasCacheFunctions == true || HasEVFunctions == true || HasEVDREFunctions == true;

        private Xl._Workbook Book => _sheet?.Parent as Xl._Workbook;

        // The name that keeps the sheet's status and its text.
        private System.Collections.Generic.KeyValuePair<string, string> Kept() =>
            KeptOptions.Texts(Book, KeptPrefix).FirstOrDefault(n => n.Value.LastIndexOf('|') > 0
                && string.Equals(n.Value.Substring(0, n.Value.LastIndexOf('|')), _sheet.Name, StringComparison.OrdinalIgnoreCase));

        public void Save()
        {
            var book = Book;
            if (book != null)
                KeptOptions.Keep(book, Kept().Key ?? KeptOptions.FreeName(book, KeptPrefix), _sheet.Name + "|" + string.Join(",", HasCacheFunctions, HasEVFunctions, HasEVDREFunctions));
        }
    }
}
