// Stand-in for FPMXLClient.ReportManagement.EReportItemType, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public enum EReportItemType
    {
        CalculationsDependency,
        CalculationsModel,
        DataRegion,
        FormattingSheet,
        InsertMemberEnabled,
        Other,
        Report,
        SelectedMember,
    }
}
