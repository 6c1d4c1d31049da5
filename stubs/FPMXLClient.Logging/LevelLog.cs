// Stand-in for FPMXLClient.Logging.LevelLog, part of a library of the product that the repository does not hold.
// The detail levels src/ passes to PerformanceTrace; each trace line names its level.
namespace FPMXLClient.Logging
{
    public enum LevelLog
    {
        INFO,
        Info,
        FUNCTIONAL,
        StartStop,
        Prof,
        MethodTrace,
        EPMTrace,
        Details,
        DETAILED,
        MoreDetailed,
        Debug,
        DebugPlus,
        Verbose,
    }
}
