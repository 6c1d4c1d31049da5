// Stand-in for FPMXLClient.Ribbon.MemberFormatting (product library): the IMemberFormatting service that ObjectHelper registers.
namespace FPMXLClient.Ribbon
{
    public partial class MemberFormatting : global::FPMXLClient.ReportManagement.Dynamic_Formatting.IMemberFormatting
    {
        public void AddFormat(global::Microsoft.Office.Interop.Excel._Worksheet sourceSheet, global::FPMXLClient.ReportManagement.Dynamic.FormattingSheetMemberPropertySelectorDialog frmFormattingSheetMemberPropertySelector, object caller) { }
    }
}
