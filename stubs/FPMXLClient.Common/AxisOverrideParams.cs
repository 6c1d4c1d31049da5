// Stand-in for FPMXLClient.Common.AxisOverrideParams, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class AxisOverrideParams
    {
        public AxisOverrideParams(System.Collections.Generic.List<string> requestedReports, bool isDownAxis, System.Collections.Generic.List<string> holderDimensionForMembers, System.Collections.Generic.List<string> retList) {  }
        public bool Equals(AxisOverrideParams item) => default;
    }
}
