// Stand-in for FPMXLClient.ReportManagement.ReportResult (the product's report library, not in the repository): the result
// of a query that belongs to no report (a drill-through to a cube), which the connection fills with its axes and values.
namespace FPMXLClient.ReportManagement
{
    public partial class ReportResult
    {
        public ReportResult() { }
    }
}
