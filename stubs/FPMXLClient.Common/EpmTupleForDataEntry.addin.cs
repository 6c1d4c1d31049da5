// Stand-in for FPMXLClient.Common.EpmTupleForDataEntry, part of a library of the product that the repository does not hold:
// the tuple of a data entry cell, which src/ gets as an EpmTuple and casts.
namespace FPMXLClient.Common
{
    public partial class EpmTupleForDataEntry : EpmTuple
    {
    }
}
