// Stand-in for FPMXLClient.OlapUtilities.NamedSetCellInfo, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities
{
    public partial class NamedSetCellInfo : global::FPMXLClient.ReportManagement.CellInfo
    {
        public NamedSetCellInfo(object namedSet, object namedSet2) {  }
        public dynamic NamedSet { get; set; }
    }
}
