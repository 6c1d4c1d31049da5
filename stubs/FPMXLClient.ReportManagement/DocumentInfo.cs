// Stand-in for FPMXLClient.ReportManagement.DocumentInfo, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class DocumentInfo
    {
        public bool FilterWithContext(string applicationID, System.Collections.Generic.Dictionary<string, string> contextItems) => default;
        public string SubType { get; set; }
        public string Type { get; set; }
    }
}
