// Stand-in for FPMXLClient.DrillThroughToApplicationDrillThroughListDrillThroughToSAPTableInfoQuery, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient
{
    public partial class DrillThroughToApplicationDrillThroughListDrillThroughToSAPTableInfoQuery
    {
        public dynamic Fields { get; set; }
        public System.Collections.Generic.List<string> Filters { get; set; } = new System.Collections.Generic.List<string>();
        public string MaxRows { get; set; }
        public dynamic Table { get; set; }
    }
}
