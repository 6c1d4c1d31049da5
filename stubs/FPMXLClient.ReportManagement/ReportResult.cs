// Stand-in for FPMXLClient.ReportManagement.ReportResult, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class ReportResult
    {
        public System.Collections.Generic.List<global::FPMXLClient.Common.AxisTuple> ColAxisTuples { get; set; }
        public dynamic ColumnDimensions { get; set; }
        public dynamic Data { get; set; }
        public dynamic IsLargeKeyFigure { get; set; }
        public System.Collections.Generic.List<global::FPMXLClient.Common.AxisTuple> RowAxisTuples { get; set; }
        public dynamic RowDimensions { get; set; }
    }
}
