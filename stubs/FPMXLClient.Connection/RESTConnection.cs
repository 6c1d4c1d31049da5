// Stand-in for FPMXLClient.Connection.RESTConnection, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class RESTConnection
    {
        public bool SendPreviousCellValue { get; set; }
        public void StopKeepAlive() { }
        public bool SupportService<TItem>() => default;
        public bool UsePlanningSession { get; set; }
    }
}
