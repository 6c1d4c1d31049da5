// Stand-in for FPMXLClient.EvdreManagement.EvdreManagerRepository and EvdreManager (the product's legacy report library,
// not in the repository): a sheet holds an EVDRE report where a cell has an =EVDRE(...) formula. Each sheet has one
// manager, which answers a report for each such cell, located at it. No EVDRE is expanded or computed.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using XL = global::Microsoft.Office.Interop.Excel;

namespace FPMXLClient.EvdreManagement
{
    public partial class EvdreManagerRepository
    {
        private static readonly ConditionalWeakTable<XL.Worksheet, EvdreManager> _managers = new ConditionalWeakTable<XL.Worksheet, EvdreManager>();

        // The cells of the sheet whose formula calls EVDRE.
        internal static List<XL.Range> FindEvdreCells(XL.Worksheet sheet)
        {
            var cells = new List<XL.Range>();
            var used = sheet?.UsedRange;
            if (used == null)
                return cells;
            foreach (XL.Range cell in used.Cells)
                if ((cell.Formula as string ?? string.Empty).IndexOf("EVDRE(", System.StringComparison.OrdinalIgnoreCase) >= 0)
                    cells.Add(cell);
            return cells;
        }

        public static bool HasEvdreFunctions(XL.Worksheet activeSheet) => FindEvdreCells(activeSheet).Count > 0;
        public static bool HasEvdreReports(XL.Worksheet arg0) => HasEvdreFunctions(arg0);
        public static bool HasEvdreReports() => HasEvdreReports(global::FPMXLClient.Office.OfficeApplicationManager.GetCurrentDocument() as XL.Worksheet);
        public static bool hasEVDREInWorkbook(object wb) => (wb as XL._Workbook)?.Worksheets.OfType<XL.Worksheet>().Any(HasEvdreFunctions) == true;

        public static EvdreManager GetEvdreManager(XL.Worksheet ws) => ws == null ? null : _managers.GetValue(ws, sheet => new EvdreManager(sheet));
        public static EvdreManager GetEvdreManager(XL.Worksheet arg0, bool arg1) => GetEvdreManager(arg0);
    }

    public partial class EvdreManager
    {
        private readonly XL.Worksheet _sheet;

        public EvdreManager() { }

        internal EvdreManager(XL.Worksheet sheet) { _sheet = sheet; }

        public List<global::FPMXLClient.ReportManagement.EvdreReport> GetEvdreReport() =>
            EvdreManagerRepository.FindEvdreCells(_sheet).Select(cell => new global::FPMXLClient.ReportManagement.EvdreReport { LocationRange = cell }).ToList();

        public bool IsInsertMemberEnabled() => false;
    }
}
