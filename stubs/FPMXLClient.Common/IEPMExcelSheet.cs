// Stand-in for FPMXLClient.Common.IEPMExcelSheet, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial interface IEPMExcelSheet
    {
        bool ActivateUserOptions();
        ConnectionDescriptor GetDefaultConnectionDescriptor();
        dynamic GetDisplayName();
        string GetExclusiveConnectionUniqueId();
        void GetReportAndTuple(global::Microsoft.Office.Interop.Excel.Range selection, out global::FPMXLClient.ReportManagement.IReport report, out EpmTuple tuple, out global::FPMXLClient.Connection.IConnection connection);
        dynamic GetSheetOptions();
        bool HasReports();
        bool IsCompatibleSheet();
        bool IsOnline();
        void LoadWorksheetContext(bool arg0);
    }
}
