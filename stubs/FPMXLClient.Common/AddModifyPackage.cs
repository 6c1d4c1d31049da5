// Stand-in for FPMXLClient.Common.AddModifyPackage, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class AddModifyPackage
    {
        // The package types that a package may have (ADMPackage checks a package's type against it); empty until filled.
        public static System.Collections.Generic.List<string> PackageTypes { get; } = new System.Collections.Generic.List<string>();
    }
}
