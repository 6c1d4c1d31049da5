// Stand-in for FPMXLClient.Common.FormulaParams, part of a library of the product that the repository does not hold.
// The parameters of a report's member formula, EPMOlapMember("unique name", "unique name, part 2", "caption",
// "caption, part 2", "report list") (also the EPMOlapMemberO/EPMOlapMemberC forms): the report list names the
// reports (their ids, separated by commas) that the member belongs to.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace FPMXLClient.Common
{
    public partial class FormulaParams
    {
        private static readonly Regex MemberFormula = new Regex(@"EPMOlapMember[OC]?\s*\((?<args>.*)\)\s*$", RegexOptions.IgnoreCase);
        private static readonly Regex Argument = new Regex("\"(?<text>(?:[^\"]|\"\")*)\"|(?<text>[^,\"]*)");

        public string caption { get; set; }
        public string cellReference { get; set; }
        public string fullName { get; set; }
        public List<string> GetReportIdentList() => GetReportIdentList(ReportList);
        public static List<string> GetReportIdentList(object listReport) =>
            (listReport as string ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
        // The second argument is the formula (the third, a report id where src/ has one).
        public static dynamic ParseAnalyzerFunction(object sheet, object sourceListName, object arg2) => Parse(sourceListName as string, sheet);
        public static dynamic ParseAnalyzerFunction(global::Microsoft.Office.Interop.Excel.Worksheet worksheet, string formula) => Parse(formula, worksheet);
        public static dynamic ParseAnalyzerFunction(object arg0, object arg1, string arg2, object arg3, out bool isStatic, bool arg5, out bool memberHasA1Ref) { isStatic = default; memberHasA1Ref = default; return Parse(arg2, arg0); }
        public string previousFullName { get; set; }
        public string ReportList { get; set; }

        private static readonly Regex CellAddress = new Regex(@"^\$?[A-Za-z]{1,3}\$?[0-9]+$");

        // Null when the formula is not a member formula. A first argument that is a cell's address (not quoted) takes the
        // member from that cell (its member formula, else its text); the second then keeps the unique name it gave when the
        // formula was written (previousFullName).
        private static FormulaParams Parse(string formula, object sheet)
        {
            var match = formula == null ? null : MemberFormula.Match(formula);
            if (match == null || !match.Success)
                return null;
            var args = new List<string>();
            var quoted = new List<bool>();
            var text = match.Groups["args"].Value;
            for (int index = 0; index <= text.Length;)
            {
                var argument = Argument.Match(text, index);
                args.Add(argument.Groups["text"].Value.Replace("\"\"", "\""));
                quoted.Add(argument.Value.StartsWith("\""));
                index = argument.Index + argument.Length;
                while (index < text.Length && text[index] == ' ')
                    index++;
                if (index >= text.Length || text[index] != ',')
                    break;
                index++;
            }
            string Arg(int i) => i < args.Count ? args[i] : string.Empty;
            if (quoted[0] || !CellAddress.IsMatch(Arg(0).Trim()))
                return new FormulaParams { fullName = Arg(0) + Arg(1), caption = Arg(2) + Arg(3), ReportList = Arg(4) };
            var cell = (sheet as global::Microsoft.Office.Interop.Excel._Worksheet)?.get_Range(Arg(0).Trim());
            var given = cell == null ? null : Parse(cell.Formula as string, null);
            string taken = given?.fullName ?? Convert.ToString(cell?.Value2, System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty;
            return new FormulaParams { cellReference = Arg(0).Trim(), previousFullName = Arg(1).Length == 0 ? null : Arg(1), fullName = taken,
                caption = quoted.Count > 2 && quoted[2] && Arg(2).Length > 0 ? Arg(2) + Arg(3) : given?.caption ?? taken, ReportList = Arg(4) };
        }
    }
}
