// Stand-in for FPMXLClient.Connection.OfficeConnectionContainer, part of a library of the product that the repository does not hold.
// The base of the office documents that hold connections (EPMExcelSheet ...): the IOfficeConnectionContainer members,
// which keep the default connection (OfficeConnectionContainer.default.cs) and the report manager, hand out a persist
// helper for the document, and answer neutral values otherwise.
using System.Collections.Generic;
using FPMXLClient.Office;

namespace FPMXLClient.Connection
{
    public partial class OfficeConnectionContainer : IOfficeConnectionContainer
    {
        private readonly EPMReportManager _reportManager = new EPMReportManager();

        dynamic IOfficeConnectionContainer.GetReportManager() => GetReportManager();
        public virtual void Activate() { }
        public virtual void ExpandDocument() { }
        public virtual dynamic FillConnectionsList(object active, bool arg1) => new List<global::FPMXLClient.Common.ConnectionDescriptor>();
        public virtual bool GetActiveCellReportAndTuple(out global::FPMXLClient.ReportManagement.IReport activeCellReport, out global::FPMXLClient.Common.EpmTuple selectedTuple, out IConnection connection) { activeCellReport = null; selectedTuple = null; connection = null; return false; }
        public virtual dynamic GetDefaultConnectionDescriptor() => DefaultConnection;
        public virtual string GetDisplayName() => GetName();
        public virtual string GetName() => string.Empty;
        public virtual object GetOfficeDocument() => null;
        public virtual dynamic GetPersistHelper(object arg0) => new global::FPMXLClient.Persistence.PersistHelper(GetOfficeDocument());
        public virtual dynamic GetReportAndTuple(global::Microsoft.Office.Interop.Excel.Range range, out global::FPMXLClient.ReportManagement.IReport activeReport, out global::FPMXLClient.Common.EpmTuple activeTuple, out IConnection connection) { activeReport = null; activeTuple = null; connection = null; return false; }
        public virtual List<global::FPMXLClient.ReportManagement.ReportDesc> GetReportsUsingConnection(global::FPMXLClient.Common.ConnectionDescriptor connDescriptor, bool arg1) => new List<global::FPMXLClient.ReportManagement.ReportDesc>();
        public virtual global::FPMXLClient.Common.ConnectionDescriptor GetStoredDefaultConnectionDescriptor() => DefaultConnection;
        public virtual bool HasReports() => _reportManager.ConnectedReports.Count > 0;
        public virtual bool IsEpmContainer() => true;
        public virtual dynamic RefreshActiveReport() => false;
        public virtual void RefreshDocument(bool arg0, bool arg1) { }
        public virtual void RefreshDocument(bool arg0) { }
        public virtual bool RefreshReportsData() => false;
        public virtual dynamic RefreshSpecificReport(string reportIdentifier) => false;
        public virtual void RemoveConnection(object removedConnDesc) { if (Equals(removedConnDesc, DefaultConnection)) DefaultConnection = null; }
        public virtual void ReportsConnected() { }
        public virtual void SetDefaultConnectionDescriptor(object arg0, bool arg1) { DefaultConnection = arg0 as global::FPMXLClient.Common.ConnectionDescriptor; }
        public virtual void SetReportsNewConnection(object mappedReports) { }
    }
}
