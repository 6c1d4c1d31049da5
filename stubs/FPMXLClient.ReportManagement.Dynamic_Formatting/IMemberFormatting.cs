// Stand-in for FPMXLClient.ReportManagement.Dynamic_Formatting.IMemberFormatting, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement.Dynamic_Formatting
{
    public partial interface IMemberFormatting
    {
        void AddFormat(global::Microsoft.Office.Interop.Excel._Worksheet sourceSheet, global::FPMXLClient.ReportManagement.Dynamic.FormattingSheetMemberPropertySelectorDialog frmFormattingSheetMemberPropertySelector, object caller);
    }
}
