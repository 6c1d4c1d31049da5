// Stand-in for FPMXLClient.ReportManagement.ReportDefinition.Tuple, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement.ReportDefinition
{
    public partial class Tuple
    {
        public System.Collections.Generic.List<global::FPMXLClient.Common.TupleMember> tupleMembers { get; set; }
    }
}
