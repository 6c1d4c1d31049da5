// Stand-in for FPMXLClient.ReportManagement.EpmTupleManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class EpmTupleManager
    {
        public static global::FPMXLClient.Common.EpmTuple BuildPartialTuple(global::FPMXLClient.OlapUtilities.OlapApplication olapApp, System.Collections.ObjectModel.ReadOnlyCollection<global::FPMXLClient.OlapUtilities.Member> arg1) => default;
        public static dynamic BuildTuple(object olapApp, object arg1) => default;
    }
}
