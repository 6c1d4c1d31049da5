// Stand-in for FPMXLClient.Connection.BPC10FolderPath, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class BPC10FolderPath
    {
        public BPC10FolderPath(string empty, object urbanCenter, object inputSchedule, string empty2) {  }
        public BPC10FolderPath() {  }
        public dynamic Clone() => default;
        public global::FPMXLClient.Common.BPC10Module Module { get; set; }
        public string SubFolder { get; set; }
        public global::FPMXLClient.Common.BPC10SubModule SubModule { get; set; }
        public string TeamId { get; set; }
        public dynamic UIPath { get; set; }
    }
}
