// Stand-in for FPMXLClient.Common.FormulaParams, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class FormulaParams
    {
        public string caption { get; set; }
        public string cellReference { get; set; }
        public string fullName { get; set; }
        public System.Collections.Generic.List<string> GetReportIdentList() => GetReportIdentList(ReportList);
        public static System.Collections.Generic.List<string> GetReportIdentList(object listReport) => default;
        public static dynamic ParseAnalyzerFunction(object sheet, object sourceListName, object arg2) => default;
        public static dynamic ParseAnalyzerFunction(global::Microsoft.Office.Interop.Excel.Worksheet worksheet, string formula) => default;
        public static dynamic ParseAnalyzerFunction(object arg0, object arg1, string arg2, object arg3, out bool isStatic, bool arg5, out bool memberHasA1Ref) { isStatic = default; memberHasA1Ref = default; return default; }
        public string previousFullName { get; set; }
        public string ReportList { get; set; }
    }
}
