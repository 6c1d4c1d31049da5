// Stand-in for FPMXLClient.Common.DrillThroughSAPQuery, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class DrillThroughSAPQuery
    {
        public DrillThroughSAPQuery(string table, int nbRowsMax) {  }
        public dynamic Fields { get; set; }
        public string Filter { get; set; }
    }
}
