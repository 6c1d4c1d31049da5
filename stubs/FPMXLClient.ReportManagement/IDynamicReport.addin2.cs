// Stand-in for FPMXLClient.ReportManagement.IDynamicReport, part of a library of the product that the repository does not hold.
// This part gives the interface the base interface that src/ converts it to.
namespace FPMXLClient.ReportManagement
{
    public partial interface IDynamicReport : IReport
    {
    }
}
