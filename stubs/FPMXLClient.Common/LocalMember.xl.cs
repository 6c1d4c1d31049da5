// Stand-in for FPMXLClient.Common.LocalMember, part of a library of the product that the repository does not hold.
// This part gives the type the base that src/ converts it to.
using System;

namespace FPMXLClient.Common
{
    public partial class LocalMember : global::FPMXLClient.OlapUtilities.Member
    {
    }
}
