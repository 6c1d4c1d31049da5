// Stand-in for FPMXLClient.Common.BPC10SubModule, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public enum BPC10SubModule
    {
        Conversion,
        DataManagementFile,
        DataManager,
        Document,
        InputSchedule,
        InputSchedules,
        Macro,
        None,
        Presentation,
        Report,
        ReportingAdministration,
        Reports,
        Transformation,
    }
}
