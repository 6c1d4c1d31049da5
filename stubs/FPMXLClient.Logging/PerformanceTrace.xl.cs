// Stand-in for FPMXLClient.Logging.PerformanceTrace, part of a library of the product that the repository does not hold.
// This part gives the type the base that src/ uses it as.
using System;

namespace FPMXLClient.Logging
{
    public partial class PerformanceTrace : IDisposable
    {
    }
}
