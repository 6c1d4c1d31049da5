// Stand-in for FPMXLClient.DataManager.DataUtils.ParserUtils.EPMXLReportOptions, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.DataManager.DataUtils.ParserUtils
{
    public partial class EPMXLReportOptions
    {
        public EPMXLReportOptions(System.Collections.Generic.List<string> reportList, string options) {  }
        public dynamic Options { get; set; }
        public dynamic ReportIdent { get; set; }
    }
}
