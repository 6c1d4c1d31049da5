// Stand-in for FPMXLClient.Common.EPMDriverBasedRefreshParams, part of a library of the product that the repository does not hold.
// This part keeps the name of the formula that requested the driver-based refresh.
namespace FPMXLClient.Common
{
    public partial class EPMDriverBasedRefreshParams
    {
        public string FormulaName { get; set; }
    }
}
