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
        public static object GetFunctionStringForNewCellRef(object caption, object cellReference, object fullName, object reportList, bool displayUsingCellRef) => default;
        // The member formula of a local member of the report (its caption, its id and the report's id).
        public static string GetLocalMemberFunctionString(object arg0, object arg1, global::FPMXLClient.OlapUtilities.Member member, object reportIdent, object olapApplication) =>
            member == null ? null : string.Format(System.Globalization.CultureInfo.InvariantCulture, "=EPMLocalMember(\"{0}\",\"{1}\",\"{2}\")",
                (member.Caption ?? string.Empty).Replace("\"", "\"\""), ((member as global::FPMXLClient.Common.LocalMember)?.ID ?? string.Empty).Replace("\"", "\"\""), reportIdent ?? string.Empty);
        public static string GetMemberCaption(object item, object memberCaptionCustomizationInfo, object displayPropertyByDimensions, object application) => default;
        public static string GetMultiMemberFunctionString(object arg0, System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member> arg1, string reportIdentifier, object arg3) => default;
        public static dynamic GetNotUniqueFormula(string cellContent) => default;
        public static bool HasEPMOlapMemberFormulas(global::Microsoft.Office.Interop.Excel.Range rng)
        {
            if (rng == null) return false;
            foreach (global::Microsoft.Office.Interop.Excel.Range cell in rng.Cells)
                if ((cell.Formula as string ?? string.Empty).IndexOf("EPMOlapMember", StringComparison.OrdinalIgnoreCase) >= 0) return true;
            return false;
        }
        public static bool IsAnEVFunction(object formula) => default;
        public static bool IsAValidEPMMemberFunction(string formula, string empty) => default;
        // Writes the member formula of the member into the cell, for the reports listed.
        public static void WriteMemberFormula(global::Microsoft.Office.Interop.Excel.Range rangeToConvert, object arg1, object arg2, object arg3, string activeReportForInputID, object app)
        {
            if (rangeToConvert != null && arg2 is global::FPMXLClient.OlapUtilities.Member member)
                rangeToConvert.Formula = GetFunctionString(null, null, null, member, string.Empty, activeReportForInputID, app as global::FPMXLClient.OlapUtilities.OlapApplication);
        }
    }
}
