// Stand-in for FPMXLClient.EvdreManagement.EvdreExpandIn, part of a library of the product that the repository does not hold:
// the axis an EVDRE expansion expands in (src/ names ROW and COL).
namespace FPMXLClient.EvdreManagement
{
    public enum EvdreExpandIn
    {
        ROW,
        COL,
    }
}
