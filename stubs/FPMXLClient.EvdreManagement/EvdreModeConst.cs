// Stand-in for FPMXLClient.EvdreManagement.EvdreModeConst, part of a library of the product that the repository does not hold.
// Whether the EVDRE library runs in EVDRE mode (the EVDRE reports and the links that open a report with a context, EPMLink);
// the add-in's own switch for EVDRE is its configuration (SupportEVDRE).
using System;

namespace FPMXLClient.EvdreManagement
{
    public partial class EvdreModeConst
    {
        public static bool UseEvdreMode { get; set; } = true;
    }
}
