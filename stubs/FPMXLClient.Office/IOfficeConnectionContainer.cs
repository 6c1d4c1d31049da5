// Stand-in for FPMXLClient.Office.IOfficeConnectionContainer, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office
{
    public partial interface IOfficeConnectionContainer : global::FPMXLClient.Common.IOfficeDocument
    {
        void Activate();
        bool Equals(object activeSheet);
        void ExpandDocument();
        dynamic FillConnectionsList(object active, bool arg1);
        bool GetActiveCellReportAndTuple(out global::FPMXLClient.ReportManagement.IReport activeCellReport, out global::FPMXLClient.Common.EpmTuple selectedTuple, out global::FPMXLClient.Connection.IConnection connection);
        dynamic GetDefaultConnectionDescriptor();
        string GetDisplayName();
        string GetName();
        object GetOfficeDocument();
        dynamic GetPersistHelper(object arg0);
        dynamic GetReportAndTuple(global::Microsoft.Office.Interop.Excel.Range range, out global::FPMXLClient.ReportManagement.IReport activeReport, out global::FPMXLClient.Common.EpmTuple activeTuple, out global::FPMXLClient.Connection.IConnection connection);
        dynamic GetReportManager();
        System.Collections.Generic.List<global::FPMXLClient.ReportManagement.ReportDesc> GetReportsUsingConnection(global::FPMXLClient.Common.ConnectionDescriptor connDescriptor, bool arg1);
        global::FPMXLClient.Common.ConnectionDescriptor GetStoredDefaultConnectionDescriptor();
        bool HasReports();
        bool IsEpmContainer();
        dynamic RefreshActiveReport();
        void RefreshDocument(bool arg0, bool arg1);
        void RefreshDocument(bool arg0);
        bool RefreshReportsData();
        dynamic RefreshSpecificReport(string reportIdentifier);
        void RemoveConnection(object removedConnDesc);
        void ReportsConnected();
        void SetDefaultConnectionDescriptor(object arg0, bool arg1);
        void SetReportsNewConnection(object mappedReports);
    }
}
