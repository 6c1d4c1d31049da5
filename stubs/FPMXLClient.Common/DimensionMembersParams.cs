// Stand-in for FPMXLClient.Common.DimensionMembersParams, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class DimensionMembersParams
    {
        public DimensionMembersParams(System.Collections.Generic.List<string> requestedReports, string dimension, string members) {  }
        public dynamic ExpansionString { get; set; }
        public dynamic Holder { get; set; }
        public bool ReportListEqualsToList(System.Collections.Generic.List<string> requestedReports) => default;
    }
}
