// Stand-in for FPMXLClient.Office.EPMReportManager (the product's report library, not in the repository): the
// reports of one sheet or document, found by name (else by id); the report engine that lays them out is not rebuilt.
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.ReportManagement;

namespace FPMXLClient.Office
{
    public partial class EPMReportManager
    {
        private global::FPMXLClient.Common.ConnectionDescriptor _defaultConnectionDescriptor;

        public IDynamicReport LoadReportFromName(string reportName)
        {
            return ConnectedReports.FirstOrDefault(r => r.Name == reportName) ?? ConnectedReports.FirstOrDefault(r => r.ReportIdent == reportName);
        }

        public void UpdateReport(IDynamicReport report, bool refresh, out List<string> refreshedReportIdents)
        {
            refreshedReportIdents = new List<string>();
            if (report != null && !ConnectedReports.Contains(report))
            {
                ConnectedReports.Add(report);
            }
        }

        // The container is the document (worksheet, document, presentation) whose default connection this sets.
        public void SetDefaultConnectionDescriptor(object container, global::FPMXLClient.Common.ConnectionDescriptor connectionDescriptor, bool updateReports)
        {
            _defaultConnectionDescriptor = connectionDescriptor;
            (container as global::FPMXLClient.Connection.OfficeConnectionContainer ?? OfficeApplicationManager.OfficeApplication?.GetContainer(container))?.SetDefaultConnectionDescriptor(connectionDescriptor, updateReports);
        }

        public dynamic GetActiveReport(bool connectIfNeeded)
        {
            return GetActiveReport();
        }
    }
}
