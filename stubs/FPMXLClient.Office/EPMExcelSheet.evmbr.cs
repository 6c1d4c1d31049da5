// Stand-in for FPMXLClient.Office.EPMExcelSheet, part of a library of the product that the repository does not hold.
// This part writes the member chosen for an =EVMBR(...) (or =EPMSelectMember(...)) cell back into its formula: each
// argument keeps the cell it was read from, else takes its value; the member is the chosen one's name (its ID when the
// user's preferences ask for member IDs in EV formulas).
using System.Collections.Generic;
using FPMXLClient.Common;

namespace FPMXLClient.Office
{
    public partial class EPMExcelSheet
    {
        public void SetEVMBRFormula(global::Microsoft.Office.Interop.Excel.Range target, global::FPMXLClient.OlapUtilities.Member takedMember, string eVMBRConnection, string eVMBRFilter, string eVMBRDimension, bool eVMBRIsDisplayUsingDimPreferences, string eVMBRConnectionCellRef, string eVMBRFilterCellRef, string eVMBRDimensionCellRef, string eVMBRIsDisplayUsingDimPreferencesCellRef)
        {
            string formula = target.Formula as string ?? string.Empty;
            string function = formula.StartsWith("=EPMSelectMember") ? "EPMSelectMember" : "EVMBR";
            var arguments = new List<string>
            {
                Argument(eVMBRConnectionCellRef, eVMBRConnection), Argument(null, global::FPMXLClient.Persistence.UserPreferenceHelperBase.UseEPMMemberIDInEVFomulas ? takedMember.ID : takedMember.Code),
                Argument(eVMBRFilterCellRef, eVMBRFilter), Argument(eVMBRDimensionCellRef, eVMBRDimension),
            };
            if (!string.IsNullOrEmpty(eVMBRIsDisplayUsingDimPreferencesCellRef) || eVMBRIsDisplayUsingDimPreferences)
                arguments.Add(string.IsNullOrEmpty(eVMBRIsDisplayUsingDimPreferencesCellRef) ? "TRUE" : eVMBRIsDisplayUsingDimPreferencesCellRef);
            target.Formula = "=" + function + "(" + string.Join(ExcelWorkAround.ListSeparator.ToString(), arguments) + ")";
        }

        private static string Argument(string cellRef, string value) =>
            string.IsNullOrEmpty(cellRef) ? "\"" + (value ?? string.Empty).Replace("\"", "\"\"") + "\"" : cellRef;
    }
}
