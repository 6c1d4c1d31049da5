// Stand-in for FPMXLClient.DataManager.DataUtils.ParserUtils.EPMXLReportOptions, part of a library of the product that the repository does not hold.
// What an =EPMReportOptions(reports, options) formula asks: options of the reports (ReportOptions' properties by name,
// separated by spaces: "-EliminateEmptyRows" sets one, "-EliminateEmptyRows=False" gives it a value), set at a layout
// (DynamicReport.overrides.cs); ReportIdent is the reports' list as written.
using System;
using System.Collections.Generic;

namespace FPMXLClient.DataManager.DataUtils.ParserUtils
{
    public partial class EPMXLReportOptions
    {
        public EPMXLReportOptions(List<string> reportList, string options)
        {
            Reports = reportList ?? new List<string>();
            ReportIdent = string.Join(";", Reports);
            Options = options ?? string.Empty;
        }
        public List<string> Reports { get; }
        public string Options { get; set; }
        public string ReportIdent { get; set; }
    }
}
