// Stand-in for FPMXLClient.ReportManagement.DynamicReport, part of a library of the product that the repository does not hold.
// The IReport members that the report does not answer through its public members: they answer its IDynamicReport ones.
namespace FPMXLClient.ReportManagement
{
    public partial class DynamicReport
    {
        global::FPMXLClient.Common.Header IReport.GetPageHeader(Cell cell) => ((IDynamicReport)this).GetPageHeader(cell);
        global::FPMXLClient.Common.IAxis IReport.IDownAxis => ((IDynamicReport)this).IDownAxis;
    }
}
