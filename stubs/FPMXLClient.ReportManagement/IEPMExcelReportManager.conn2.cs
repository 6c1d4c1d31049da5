// Stand-in for FPMXLClient.ReportManagement.IEPMExcelReportManager, part of a library of the product that the repository does not hold.
// This part: the report manager of a sheet records the ranges of a report that stay read-only.
namespace FPMXLClient.ReportManagement
{
    public partial interface IEPMExcelReportManager
    {
        void AddReadOnlyRanges(string reportID, object[] rangesParameter);
    }
}
