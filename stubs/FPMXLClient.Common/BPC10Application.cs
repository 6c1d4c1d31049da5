// Stand-in for FPMXLClient.Common.BPC10Application, part of a library of the product that the repository does not hold:
// the model (application) a connection to the planning server hands out, an OLAP application whose environment (Appset)
// is its parent. The names of its documents' folders are asked for (OlapApplication's folder-name requests) the first
// time they are read, and kept as they are set.
using System;

namespace FPMXLClient.Common
{
    public partial class BPC10Application : global::FPMXLClient.OlapUtilities.OlapApplication, global::FPMXLClient.OlapUtilities.IOlapApplication
    {
        public BPC10Application(string name, string environment, string model, string description) : base(name, environment, model, description) { }
        public dynamic Appset { get => Parent; set => Parent = value; }
        public dynamic ID { get => ApplicationName; set => ApplicationName = value; }
        private string _inputScheduleFolderName, _reportsFolderName;

        public string InputScheduleFolderName
        {
            get { if (_inputScheduleFolderName == null) RequestInputFolderName(); return _inputScheduleFolderName; }
            set { _inputScheduleFolderName = value; }
        }

        public string ReportsFolderName
        {
            get { if (_reportsFolderName == null) RequestReportsFolderName(); return _reportsFolderName; }
            set { _reportsFolderName = value; }
        }
        public global::FPMXLClient.OlapUtilities.Dimension TryGetDimensionInfo(string dimensionID) => GetDimensionInfo(dimensionID, false);
    }
}
