// Stand-in for FPMXLClient.Connection.OfficeConnectionContainer, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class OfficeConnectionContainer
    {
        // A container that clears its reports' data (a sheet) is its own cleaner.
        public global::FPMXLClient.Office.IOfficeReportCleaner GetReportCleaner() => this as global::FPMXLClient.Office.IOfficeReportCleaner;
        // The report manager of the document the container stands for.
        public global::FPMXLClient.Office.EPMReportManager GetReportManager() => global::FPMXLClient.Office.EPMExcelReportManagerRepository.GetReportManager(this);
    }
}
