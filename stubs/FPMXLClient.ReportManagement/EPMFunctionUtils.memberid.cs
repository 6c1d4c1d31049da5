// Stand-in for FPMXLClient.ReportManagement.EPMFunctionUtils (product library): with "use EPMMemberID in EV formulas", a
// cell reference given to an EV function (EVGET, EVSND, ...) that points at a member cell of a report (an EPMOlapMember
// formula) is wrapped in EPMMemberID(...), so that the function gets the member's id rather than its caption. Text in
// quotes and references already wrapped are left as they are.
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace FPMXLClient.ReportManagement
{
    public partial class EPMFunctionUtils
    {
        private static readonly Regex EvFunction = new Regex(@"\bEV[A-Z]+\s*\(", RegexOptions.IgnoreCase);
        private static readonly Regex CellReference = new Regex(@"(?<![A-Za-z0-9_.!$:])(\$?[A-Za-z]{1,3}\$?[0-9]+)(?![A-Za-z0-9_(:])");

        public static void CapsulateReferenceToEPMMemberID(object worksheet, global::Microsoft.Office.Interop.Excel.Range target)
        {
            var sheet = worksheet as global::Microsoft.Office.Interop.Excel._Worksheet;
            if (sheet == null || target == null)
                return;
            foreach (global::Microsoft.Office.Interop.Excel.Range cell in target.Cells)
            {
                var formula = cell.Formula as string;
                if (string.IsNullOrEmpty(formula) || !formula.StartsWith("=", StringComparison.Ordinal) || !EvFunction.IsMatch(formula))
                    continue;
                // Outside the quoted parts (the even pieces), each reference to a member cell is wrapped.
                var parts = formula.Split('"');
                for (int i = 0; i < parts.Length; i += 2)
                    parts[i] = CellReference.Replace(parts[i], m => IsWrapped(parts[i], m.Index) || !IsMemberCell(sheet, m.Value) ? m.Value : "EPMMemberID(" + m.Value + ")");
                var capsulated = string.Join("\"", parts);
                if (capsulated != formula)
                    cell.Formula = capsulated;
            }
        }

        private static bool IsWrapped(string text, int index) =>
            text.Substring(0, index).TrimEnd().EndsWith("EPMMemberID(", StringComparison.OrdinalIgnoreCase);

        private static bool IsMemberCell(global::Microsoft.Office.Interop.Excel._Worksheet sheet, string reference)
        {
            try
            {
                return (sheet.get_Range(reference.Replace("$", string.Empty)).Formula as string ?? string.Empty).IndexOf("EPMOlapMember", StringComparison.OrdinalIgnoreCase) >= 0;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }
}
