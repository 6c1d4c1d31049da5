// Stand-in for FPMXLClient.OlapUtilities.Firefly.FireflyOlapApplication, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities.Firefly
{
    public partial class FireflyOlapApplication
    {
        public System.Collections.Generic.List<dynamic> DimensionsInFilterAxis { get; set; } = new System.Collections.Generic.List<dynamic>();
        public System.Collections.Generic.List<string> GetFilterAxisSelectionString(object dimension) => default;
        public bool IsDataEntryEnabled { get; set; }
        public bool SupportsDataEntryReadOnly { get; set; }
    }
}
