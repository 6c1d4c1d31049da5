// Stand-in for FPMXLClient.ReportManagement.Axis, part of a library of the product that the repository does not hold.
// This part gives the type the interface that src/ converts it to.
namespace FPMXLClient.ReportManagement
{
    public partial class Axis : global::FPMXLClient.Common.IAxis
    {
    }
}
