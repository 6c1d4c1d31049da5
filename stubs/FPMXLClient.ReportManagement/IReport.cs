// Stand-in for FPMXLClient.ReportManagement.IReport, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial interface IReport
    {
        Axis AcrossAxis { get; }
        string ApplicationName { get; }
        Axis DownAxis { get; }
        System.Collections.Generic.List<global::FPMXLClient.Common.Header> FilterAxis { get; }
        global::FPMXLClient.Common.Header GetPageHeader(Cell cell);
        global::FPMXLClient.Common.IAxis IDownAxis { get; }
        dynamic OlapApplication { get; }
        string ReportIdent { get; }
    }
}
