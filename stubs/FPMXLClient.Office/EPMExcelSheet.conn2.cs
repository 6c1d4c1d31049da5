// Stand-in for FPMXLClient.Office.EPMExcelSheet, part of a library of the product that the repository does not hold.
// This part makes the add-in's sheet the IEPMExcelSheet that src/ holds it as; the members it lacks answer neutral values.
using System;

namespace FPMXLClient.Office
{
    public partial class EPMExcelSheet : global::FPMXLClient.Common.IEPMExcelSheet
    {
        public bool ActivateUserOptions() => false;
        public string GetExclusiveConnectionUniqueId() => OfficeApplication.NonExclusiveConnectionId;
        dynamic global::FPMXLClient.Common.IEPMExcelSheet.GetDisplayName() => GetDisplayName();
        void global::FPMXLClient.Common.IEPMExcelSheet.GetReportAndTuple(global::Microsoft.Office.Interop.Excel.Range selection, out global::FPMXLClient.ReportManagement.IReport report, out global::FPMXLClient.Common.EpmTuple tuple, out global::FPMXLClient.Connection.IConnection connection)
            => GetReportAndTuple(selection, out report, out tuple, out connection);
    }
}
