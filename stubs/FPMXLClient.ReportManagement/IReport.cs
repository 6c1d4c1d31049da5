// Stand-in for FPMXLClient.ReportManagement.IReport, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial interface IReport
    {
        dynamic AcrossAxis { get; }
        string ApplicationName { get; }
        dynamic DownAxis { get; }
        dynamic FilterAxis { get; }
        global::FPMXLClient.Common.Header GetPageHeader(Cell cell);
        dynamic IDownAxis { get; }
        dynamic OlapApplication { get; }
        dynamic ReportIdent { get; }
    }
}
