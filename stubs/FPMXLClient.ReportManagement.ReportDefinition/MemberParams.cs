// Stand-in for the parts of a report definition's member and axis (the product's report library, not in the repository),
// typed as src/ reads them after XmlSerializer has read the definition: the "all members" choice, the expansion and
// offset parameters of a member, and the tuples of an axis defined by tuples.
using System.Collections.Generic;

namespace FPMXLClient.ReportManagement.ReportDefinition
{
    public class AllMember
    {
        public bool expandsOnDimension { get; set; }
        public string allExpansionChoice { get; set; }
    }

    public class ExpandParams
    {
        public int fromLevel { get; set; }
        public int toLevel { get; set; }
        public bool totalBefore { get; set; }
    }

    public class OffsetParams
    {
        public int offset { get; set; }
        public int level { get; set; }
    }

    public class TupleDefinition
    {
        public List<global::FPMXLClient.Common.TupleDimension> tupleDimensions { get; set; }
        public List<Tuple> tuples { get; set; }
    }
}
