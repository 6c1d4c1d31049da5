// Stand-in for FPMXLClient.ReportManagement.Overload.MembersSelecParser.SelectionParser, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement.Overload.MembersSelecParser
{
    public partial class SelectionParser
    {
        public SelectionParser() {  }
    }
}
