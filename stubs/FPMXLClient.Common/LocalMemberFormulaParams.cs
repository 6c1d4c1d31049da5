// Stand-in for FPMXLClient.Common.LocalMemberFormulaParams, part of a library of the product that the repository does not hold.
// The arguments of a local member's cell formula, =EPMLocalMember("caption","id","report ids"), as the report writes it
// (EPMFunctionUtils.GetLocalMemberFunctionString); none for any other formula.
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace FPMXLClient.Common
{
    public partial class LocalMemberFormulaParams
    {
        private static readonly Regex Formula = new Regex(@"^=\s*EPMLocalMember\(\s*""((?:[^""]|"""")*)""\s*,\s*""((?:[^""]|"""")*)""\s*,\s*""((?:[^""]|"""")*)""\s*\)\s*$", RegexOptions.IgnoreCase);

        public string Caption { get; set; }
        public string ID { get; set; }
        public string ReportList { get; set; }

        public System.Collections.Generic.List<string> GetReportIdentList() =>
            (ReportList ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(r => r.Trim()).ToList();

        public static LocalMemberFormulaParams ParseLocalMemberFunction(string activeFormula, object arg1) => ParseLocalMemberFunction(activeFormula);

        public static LocalMemberFormulaParams ParseLocalMemberFunction(string localMemberFormula)
        {
            var match = Formula.Match(localMemberFormula ?? string.Empty);
            string Text(int group) => match.Groups[group].Value.Replace("\"\"", "\"");
            return match.Success ? new LocalMemberFormulaParams { Caption = Text(1), ID = Text(2), ReportList = Text(3) } : null;
        }
    }
}
