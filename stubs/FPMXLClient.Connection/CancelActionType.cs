// Stand-in for FPMXLClient.Connection.CancelActionType, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class CancelActionType
    {
        public static dynamic Refresh { get; set; }
        public static dynamic Refreshing { get; set; }
        public static dynamic ReportUpdate { get; set; }
    }
}
