// Stand-in for FPMXLClient.Common.AddModifyPackage, part of a library of the product that the repository does not hold.
// The kinds of package that the add and modify calls take.
using System;

namespace FPMXLClient.Common
{
    public partial class AddModifyPackage
    {
        // The package types that a package may have (ADMPackage checks a package's type against it): the Data Manager's
        // packages run a process chain (the local server's packages are of this type).
        public static System.Collections.Generic.List<string> PackageTypes { get; } = new System.Collections.Generic.List<string> { "Process" };
    }
}
