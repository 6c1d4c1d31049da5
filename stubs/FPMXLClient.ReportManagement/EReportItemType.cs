// Stand-in for FPMXLClient.ReportManagement.EReportItemType, part of a library of the product that the repository does not hold.
// What the selected cell is, as bits of the contextual state that ContextualState.GetContextualState combines and
// ContextualMenuVisibiltyMatrix tests (src/Menu): the bits of src/Menu/ContextualType.cs (report 1, EVDRE sheet 2,
// formatting sheet 4, build filter 8, insert member 16), the last three for the other states a cell can be in.
using System;

namespace FPMXLClient.ReportManagement
{
    [Flags]
    public enum EReportItemType
    {
        Report = 1,
        DataRegion = 2,
        FormattingSheet = 4,
        SelectedMember = 8,
        InsertMemberEnabled = 16,
        Other = 32,
        CalculationsDependency = 64,
        CalculationsModel = 128,
    }
}
