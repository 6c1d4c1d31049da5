// Stand-in for the expansion definition of an EVDRE report (EvdreReport.ExpansionDefinition), part of a library of the
// product that the repository does not hold; src/ never names the type, the name is the stand-in's. It holds the
// expand options per axis and the expansion base elements; no column is skipped unless the report says so.
using System.Collections.Generic;
using FPMXLClient.EvdreManagement;

namespace FPMXLClient.ReportManagement
{
    public partial class EvdreExpansionDefinition
    {
        public List<EvdreExpansionBaseElement> RowExpandOptions { get; set; } = new List<EvdreExpansionBaseElement>();
        public List<EvdreExpansionBaseElement> ColExpandOptions { get; set; } = new List<EvdreExpansionBaseElement>();
        public List<EvdreExpansionBaseElement> ExpansionBaseElements { get; set; } = new List<EvdreExpansionBaseElement>();
        public bool GetSkipFlag(EvdreExpandIn expandIn, int keyRangeIndex) => false;
    }
}
