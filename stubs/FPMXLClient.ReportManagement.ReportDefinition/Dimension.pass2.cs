// Stand-in for FPMXLClient.ReportManagement.ReportDefinition.Dimension, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement.ReportDefinition
{
    public partial class Dimension
    {
        public string hierarchyName { get; set; }
        public string name { get; set; }
    }
}
