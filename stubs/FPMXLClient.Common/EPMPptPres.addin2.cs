// Stand-in for FPMXLClient.Common.EPMPptPres, part of a library of the product that the repository does not hold.
// This part gives the type the base that src/ converts it to.
namespace FPMXLClient.Common
{
    public partial class EPMPptPres : EPMWordAndPpt
    {
    }
}
