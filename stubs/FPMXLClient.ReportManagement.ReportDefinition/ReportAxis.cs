// Stand-in for FPMXLClient.ReportManagement.ReportDefinition.ReportAxis, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement.ReportDefinition
{
    public partial class ReportAxis
    {
        public uint axisOrdinal { get; set; }
        public System.Collections.Generic.List<Dimension> dimensions { get; set; }
        public TupleDefinition tupleDefinition { get; set; }
    }
}
