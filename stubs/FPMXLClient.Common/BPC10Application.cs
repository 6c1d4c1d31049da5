// Stand-in for FPMXLClient.Common.BPC10Application, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class BPC10Application : global::FPMXLClient.OlapUtilities.OlapApplication
    {
        public dynamic Appset { get; set; }
        public dynamic GetDimensionList() => default;
        public dynamic ID { get; set; }
        public string InputScheduleFolderName { get; set; }
        public string ReportsFolderName { get; set; }
        public global::FPMXLClient.OlapUtilities.Dimension TryGetDimensionInfo(string dimensionID) => default;
    }
}
