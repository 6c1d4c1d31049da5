// Stand-in for FPMXLClient.Common.Exception.UnknownUserOption, part of a library of the product that the repository does not hold:
// src/ throws it, so it is an exception.
namespace FPMXLClient.Common.Exception
{
    public partial class UnknownUserOption : System.Exception
    {
    }
}
