// Stand-in for FPMXLClient.Office.EPMExcelSheet, part of a library of the product that the repository does not hold:
// the sheet's send functions (EVSND, EPMSaveDataOnly, EVCOM) while a submit activates the sheet: the activation finds
// them (UpdateSendFunctionsGlobals) and, once the sheet's own context is loaded (LoadWorksheetContext), computes them so
// that each sends the value of its cell; meanwhile the sheet is the one the submit works on (SheetOnRefresh), on which
// EVCOM sends a changed comment. A value that the server accepted from an EVSND cell is kept as the cell's last sent value.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FPMXLClient.Office
{
    public partial class EPMExcelSheet
    {
        private static readonly string[] SendFunctions = { "=EVSND(", "=EPMSaveDataOnly(", "=EVCOM(" };

        // The sheet whose send functions its activation found, to compute once its context is loaded.
        private static global::Microsoft.Office.Interop.Excel._Worksheet sendPending;

        // Whether the sheet has send functions; they are computed when its context is loaded.
        public dynamic UpdateSendFunctionsGlobals()
        {
            bool found = FunctionCells(SendFunctions).Any();
            sendPending = found ? _sheet : null;
            return found;
        }

        // Computes the send functions that the sheet's activation found, with the context just loaded.
        private void SendPendingFunctions()
        {
            if (sendPending == null || sendPending != _sheet)
                return;
            sendPending = null;
            var previous = SheetOnRefresh;
            SheetOnRefresh = _sheet;
            try
            {
                CalculateFunctions(SendFunctions);
                foreach (var cell in FunctionCells("=EVSND(", "=EPMSaveDataOnly("))
                    (OfficeApplicationManager.OfficeApplication as ExcelApplication)?.KeepSentValue(cell);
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
            foreach (var cell in FunctionCells(functions))
            {
                cell.Calculate();
                found = true;
            }
            return found;
        }

        // The sheet's cells whose formula calls one of those functions.
        private IEnumerable<global::Microsoft.Office.Interop.Excel.Range> FunctionCells(params string[] functions)
        {
            var used = _sheet?.UsedRange;
            if (used == null)
                yield break;
            foreach (global::Microsoft.Office.Interop.Excel.Range cell in used)
            {
                var formula = cell.Formula as string;
                if (formula != null && Array.Exists(functions, f => formula.StartsWith(f, StringComparison.OrdinalIgnoreCase)))
                    yield return cell;
            }
        }
    }
}
