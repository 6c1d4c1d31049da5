// Stand-in for FPMXLClient.UILayer.Observers.BPC10Disaggregation, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Observers
{
    public partial class BPC10Disaggregation
    {
        public BPC10Disaggregation() {  }
        public dynamic AxisDimensions { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Dimension>();
        public bool IsPercentage { get; set; }
        public dynamic KeyDate { get; set; }
        public global::FPMXLClient.Common.EpmTuple Tuple { get; set; }
        public global::FPMXLClient.Common.DataValue Value { get; set; }
    }
}
