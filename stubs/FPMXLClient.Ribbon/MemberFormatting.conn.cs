// Stand-in for FPMXLClient.Ribbon.MemberFormatting (product library): the IMemberFormatting service that ObjectHelper registers.
namespace FPMXLClient.Ribbon
{
    public partial class MemberFormatting : global::FPMXLClient.ReportManagement.Dynamic_Formatting.IMemberFormatting
    {
        // Adds the member chosen in the dialog to the formatting sheet's list of the button clicked (AddMemberFirst: row members,
        // AddMemberSecond: column members; the sheet has no ChangeMember... buttons).
        public void AddFormat(global::Microsoft.Office.Interop.Excel._Worksheet sourceSheet, global::FPMXLClient.ReportManagement.Dynamic.FormattingSheetMemberPropertySelectorDialog frmFormattingSheetMemberPropertySelector, object caller)
        {
            if (frmFormattingSheetMemberPropertySelector.SelectedMember != null)
                global::FPMXLClient.ReportManagement.FormattingSheet.AddMember(sourceSheet, System.Convert.ToString(caller).Contains("Second") ? 2 : 1,
                    frmFormattingSheetMemberPropertySelector.SelectedDimension, frmFormattingSheetMemberPropertySelector.SelectedMember);
        }
    }
}
