// Stand-in for FPMXLClient.Common.CartesianProductHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class CartesianProductHelper
    {
        public static System.Collections.Generic.List<System.Collections.Generic.List<global::FPMXLClient.ReportManagement.CellInfo>> CartesianProduct(object listCellinfo) => default;
        public static bool RespectsTheCartesianProductLimit(object intermediateMemberDefinition, ref ulong cartesianProductCellCount) => default;
    }
}
