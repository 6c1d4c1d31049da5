// Stand-in for FPMXLClient.Common.BPC10Application, part of a library of the product that the repository does not hold:
// the model (application) a connection to the planning server hands out, an OLAP application whose environment (Appset)
// is its parent; the names of its documents' folders are kept as they are set.
using System;

namespace FPMXLClient.Common
{
    public partial class BPC10Application : global::FPMXLClient.OlapUtilities.OlapApplication
    {
        public BPC10Application(string name, string environment, string model, string description) : base(name, environment, model, description) { }
        public dynamic Appset { get => Parent; set => Parent = value; }
        public dynamic ID { get => ApplicationName; set => ApplicationName = value; }
        public string InputScheduleFolderName { get; set; }
        public string ReportsFolderName { get; set; }
        public global::FPMXLClient.OlapUtilities.Dimension TryGetDimensionInfo(string dimensionID) => GetDimensionInfo(dimensionID, false);
    }
}
