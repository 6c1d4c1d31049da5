// Stand-in for FPMXLClient.Common.WorkstatusInfo, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class WorkstatusInfo
    {
        public WorkstatusState CurrentState { get; set; }
    }

    // The state of a work status context: its name, who set it and when (none for a context given no state).
    public sealed class WorkstatusState
    {
        public string Name { get; set; }
        public string LastModifiedBy { get; set; }
        public DateTime? LastModifiedTime { get; set; }
    }
}
