// Stand-in for FPMXLClient.Logging.PerformanceTrace, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Logging
{
    public partial class PerformanceTrace
    {
        public static bool BlockPerformanceTrace { get; set; }
        public void Dispose() { }
        public static dynamic StartMethodTrace(string arg0) => default;
        public static dynamic StartMethodTrace(object dataManager, string packageId, string groupId, string teamId) => default;
        public static dynamic StartMethodTrace(object dataManager, string packageLinkId, object packageLinkName) => default;
        public static dynamic StartMethodTrace(object verbose, object arg1) => default;
        public static dynamic StartMethodTrace() => default;
        public static dynamic StartTrace(object arg0) => default;
        public static dynamic StartTrace(object verbose, string arg1) => default;
        public static void StopMethodTrace() { }
    }
}
