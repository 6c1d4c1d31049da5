// Stand-in for FPMXLClient.Common.Contracts.ExtensionPoints.AllExpansionChoice, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common.Contracts.ExtensionPoints
{
    public partial class AllExpansionChoice
    {
        public static dynamic AllLeaves { get; set; }
        public static dynamic AllMembers { get; set; }
    }
}
