// Stand-in for FPMXLClient.DataManager.Data.BPC10.PackageLink, part of a library of the product that the repository does not hold.
// The same package link as FPMXLClient.PackageLink, which holds its members.
using System;

namespace FPMXLClient.DataManager.Data.BPC10
{
    public partial class PackageLink : FPMXLClient.PackageLink
    {
    }
}
