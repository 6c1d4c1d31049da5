// Stand-in for FPMXLClient.OlapUtilities.Dimension, part of a library of the product that the repository does not hold.
// This part gives the type the base that src/ converts it to.
using System;

namespace FPMXLClient.OlapUtilities
{
    public partial class Dimension : Element
    {
    }
}
