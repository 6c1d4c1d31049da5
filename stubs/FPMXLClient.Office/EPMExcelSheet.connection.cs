// Stand-in for FPMXLClient.Office.EPMExcelSheet, part of a library of the product that the repository does not hold.
// This part takes over the connection that a logon has just opened (LogonController calls ReportsConnected on the active
// container after a successful logon): a sheet without reports, or without a default connection yet, works on the active
// connection from then on; a sheet whose reports name their connection keeps its own.
using FPMXLClient.Connection;

namespace FPMXLClient.Office
{
    public partial class EPMExcelSheet
    {
        public override void ReportsConnected()
        {
            if (_sheet == null || !ConnectionManager.HasActiveConnection())
                return;
            if (HasReports() && GetStoredDefaultConnectionDescriptor() != null)
                return;
            SetDefaultConnectionDescriptor(ConnectionManager.GetActiveConnection().GetConnectionDescriptor(), false);
        }
    }
}
