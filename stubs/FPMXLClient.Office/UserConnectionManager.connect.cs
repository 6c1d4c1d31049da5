// Stand-in for FPMXLClient.Office.UserConnectionManager, part of a library of the product that the repository does not hold.
// This part answers the connections to log on to when all the reports are connected (after a logoff, a reopened
// workbook): the connections that the reports of the open workbooks' sheets use (as each sheet's report manager keeps
// them) and, when asked, the default connection of the sheets that hold EVDRE reports, each once, that are not open; a
// saved connection stands for its descriptor, else a user connection of its kind.
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using XL = global::Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Office
{
    public partial class UserConnectionManager
    {
        public List<IUserConnection> GetUserConnectionsToConnect(bool includeEvdreSheets)
        {
            var descriptors = new List<ConnectionDescriptor>();
            var application = OfficeApplicationManager.GetExcelApplication();
            if (application != null)
            {
                foreach (XL.Workbook workbook in application.Workbooks)
                    foreach (XL.Worksheet sheet in workbook.Worksheets)
                    {
                        descriptors.AddRange(EPMExcelReportManagerRepository.GetReportManager(sheet).ConnectedReports.Select(r => r.ConnectionDescriptor));
                        if (includeEvdreSheets && global::FPMXLClient.EvdreManagement.EvdreManagerRepository.HasEvdreFunctions(sheet))
                            descriptors.Add(new EPMExcelSheet(sheet).GetDefaultConnectionDescriptor());
                    }
            }
            var unopened = new List<ConnectionDescriptor>();
            foreach (var descriptor in descriptors.Where(d => d != null && !ConnectionManager.IsConnectionOpened(d)))
                if (!unopened.Any(descriptor.Equals))
                    unopened.Add(descriptor);
            return unopened.Select(d => TryGetPersistedUserConnection(d, true, out bool _)).ToList();
        }
    }
}
