// Stand-in for FPMXLClient.ReportManagement.EPMFunctionUtils, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values. A member cell of a report
// holds an EPMOlapMember formula (see FPMXLClient.Common.FormulaParams).
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class EPMFunctionUtils
    {
        public static bool ContainsAnIncompatibleFormulaForLocalMembers(string strFormula) => default;
        // The member formula of a member cell of the report (its unique name, caption and the report's id).
        public static string GetFunctionString(object manual, object arg1, object arg2, global::FPMXLClient.OlapUtilities.Member arg3, string empty, string reportIdentifier, global::FPMXLClient.OlapUtilities.OlapApplication app) =>
            arg3 == null ? null : string.Format(System.Globalization.CultureInfo.InvariantCulture, "=EPMOlapMember(\"{0}\",\"\",\"{1}\",\"\",\"{2}\")",
                (arg3.ID ?? string.Empty).Replace("\"", "\"\""), (arg3.Caption ?? arg3.ID ?? string.Empty).Replace("\"", "\"\""), reportIdentifier ?? string.Empty);
        // The member formula of a member taken from a cell: the reference, then the unique name (the reference when the cell
        // gives none) and caption that the cell gives now (the caption is the reference itself when the display follows the cell).
        public static object GetFunctionStringForNewCellRef(object caption, object cellReference, object fullName, object reportList, bool displayUsingCellRef) =>
            string.Format(System.Globalization.CultureInfo.InvariantCulture, "=EPMOlapMember({0},\"{1}\",{2},\"\",\"{3}\")", cellReference,
                Quote(string.IsNullOrEmpty(fullName as string) ? cellReference : fullName), displayUsingCellRef ? cellReference : "\"" + Quote(caption) + "\"", Quote(reportList));
        private static string Quote(object text) => Convert.ToString(text, System.Globalization.CultureInfo.InvariantCulture)?.Replace("\"", "\"\"") ?? string.Empty;
        // The member formula of a local member of the report (its caption, its id and the report's id).
        public static string GetLocalMemberFunctionString(object arg0, object arg1, global::FPMXLClient.OlapUtilities.Member member, object reportIdent, object olapApplication) =>
            member == null ? null : string.Format(System.Globalization.CultureInfo.InvariantCulture, "=EPMLocalMember(\"{0}\",\"{1}\",\"{2}\")",
                (member.Caption ?? string.Empty).Replace("\"", "\"\""), ((member as global::FPMXLClient.Common.LocalMember)?.ID ?? string.Empty).Replace("\"", "\"\""), reportIdent ?? string.Empty);
        public static string GetMemberCaption(object item, object memberCaptionCustomizationInfo, object displayPropertyByDimensions, object application) => default;
        public static string GetMultiMemberFunctionString(object arg0, System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member> arg1, string reportIdentifier, object arg3) => default;
        // A member formula of no member, which shows that several members have that name.
        public static dynamic GetNotUniqueFormula(string cellContent) =>
            string.Format(System.Globalization.CultureInfo.InvariantCulture, "=EPMOlapMember(\"\",\"\",\"{0}\",\"\",\"{0} is not unique\")", Quote(cellContent));
        public static bool HasEPMOlapMemberFormulas(global::Microsoft.Office.Interop.Excel.Range rng)
        {
            if (rng == null) return false;
            foreach (global::Microsoft.Office.Interop.Excel.Range cell in rng.Cells)
                if ((cell.Formula as string ?? string.Empty).IndexOf("EPMOlapMember", StringComparison.OrdinalIgnoreCase) >= 0) return true;
            return false;
        }
        public static bool IsAnEVFunction(object formula) => default;
        // Whether the formula is a member formula that names a member (one taken from a cell: the one it kept when written).
        public static bool IsAValidEPMMemberFunction(string formula, string empty) =>
            global::FPMXLClient.Common.FormulaParams.ParseAnalyzerFunction(null, formula, empty) is global::FPMXLClient.Common.FormulaParams member && (!string.IsNullOrEmpty(member.fullName) || !string.IsNullOrEmpty(member.previousFullName));
        // Writes the member formula of the member into the cell, for the reports listed.
        public static void WriteMemberFormula(global::Microsoft.Office.Interop.Excel.Range rangeToConvert, object arg1, object arg2, object arg3, string activeReportForInputID, object app)
        {
            if (rangeToConvert != null && arg2 is global::FPMXLClient.OlapUtilities.Member member)
                rangeToConvert.Formula = GetFunctionString(null, null, null, member, string.Empty, activeReportForInputID, app as global::FPMXLClient.OlapUtilities.OlapApplication);
        }
    }
}
