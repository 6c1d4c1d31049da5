// Stand-in for FPMXLClient.ReportManagement.EvdreExpansionBaseElement, part of a library of the product that the repository does not hold.
// This part keeps the axis the element expands in.
namespace FPMXLClient.ReportManagement
{
    public partial class EvdreExpansionBaseElement
    {
        public global::FPMXLClient.EvdreManagement.EvdreExpandIn ExpandIn { get; set; }
    }
}
