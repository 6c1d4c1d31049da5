// Stand-in for FPMXLClient.Actions.Data.ActionContextItem, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Actions.Data
{
    public partial class ActionContextItem
    {
        public ActionContextItem() {  }
        public string DimName { get; set; }
        public string HierName { get; set; }
        public string MemberName { get; set; }
        public string StringValue { get; set; }
    }
}
