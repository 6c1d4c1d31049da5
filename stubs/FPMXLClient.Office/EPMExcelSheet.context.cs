// Stand-in for FPMXLClient.Office.EPMExcelSheet, part of a library of the product that the repository does not hold.
// This part sets the context member that a context cell of the sheet (EVCVW) chooses: the member becomes its
// dimension's member of the selected context of the application.
namespace FPMXLClient.Office
{
    public partial class EPMExcelSheet
    {
        public void SetCurrentViewMember(global::FPMXLClient.Connection.IConnection connectionFromEVCVW, global::FPMXLClient.OlapUtilities.OlapApplication applicationFromEVCVW, global::FPMXLClient.OlapUtilities.Member takedMember)
        {
            (takedMember?.Dimension as global::FPMXLClient.OlapUtilities.Dimension)?.SetCurrentViewMemberId(
                global::FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewLevel.Selected, takedMember.ID, applicationFromEVCVW);
        }
    }
}
