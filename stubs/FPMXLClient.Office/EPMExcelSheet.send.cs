// Stand-in for FPMXLClient.Office.EPMExcelSheet, part of a library of the product that the repository does not hold:
// the sheet's send functions (EVSND, EPMSaveDataOnly, EVCOM), computed again while a submit runs, so that each sends the
// value of its cell; meanwhile the sheet is the one the submit works on (SheetOnRefresh), on which EVCOM sends a changed comment.
using System;

namespace FPMXLClient.Office
{
    public partial class EPMExcelSheet
    {
        private static readonly string[] SendFunctions = { "=EVSND(", "=EPMSaveDataOnly(", "=EVCOM(" };

        // Computes the sheet's send functions; whether it has any.
        public dynamic UpdateSendFunctionsGlobals()
        {
            var previous = SheetOnRefresh;
            SheetOnRefresh = _sheet;
            try
            {
                return CalculateFunctions(SendFunctions);
            }
            finally
            {
                SheetOnRefresh = previous;
            }
        }

        // Computes the sheet's cells whose formula calls one of those functions; whether it has any.
        private bool CalculateFunctions(params string[] functions)
        {
            bool found = false;
            var used = _sheet?.UsedRange;
            if (used == null)
                return false;
            foreach (global::Microsoft.Office.Interop.Excel.Range cell in used)
            {
                var formula = cell.Formula as string;
                if (formula != null && Array.Exists(functions, f => formula.StartsWith(f, StringComparison.OrdinalIgnoreCase)))
                {
                    cell.Calculate();
                    found = true;
                }
            }
            return found;
        }
    }
}
