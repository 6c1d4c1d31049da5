// Stand-in for FPMXLClient.Common.Contracts.FireflySelectionHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common.Contracts
{
    public partial class FireflySelectionHelper
    {
        public static bool PropertySelectionIsCompatible(global::FPMXLClient.Common.PropertyCellInfo arg0, object application, object arg2) => default;
    }
}
