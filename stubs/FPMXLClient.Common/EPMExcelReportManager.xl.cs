// Stand-in for FPMXLClient.Common.EPMExcelReportManager, part of a library of the product that the repository does not hold.
// This part gives the type the base and the interface that src/ converts it to.
using System;

namespace FPMXLClient.Common
{
    public partial class EPMExcelReportManager : global::FPMXLClient.Office.EPMReportManager, global::FPMXLClient.ReportManagement.IEPMExcelReportManager
    {
        global::FPMXLClient.ReportManagement.IDynamicReport global::FPMXLClient.ReportManagement.IEPMExcelReportManager.GetDynamicReport(string reportID) => GetDynamicReport(reportID);
    }
}
