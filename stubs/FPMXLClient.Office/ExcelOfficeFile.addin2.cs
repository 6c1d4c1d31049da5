// Stand-in for FPMXLClient.Office.ExcelOfficeFile, part of a library of the product that the repository does not hold.
// The IOfficeFile members: the file is the workbook it wraps (name, activation, save, close, one container per
// worksheet); the default connection is kept; the workbook is not locked. Clearing the reports' data empties the data cells
// of each report of each worksheet (a refresh fills them again).
using System.Collections.Generic;
using Xl = global::Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Office
{
    public partial class ExcelOfficeFile : IOfficeFile
    {
        private readonly Xl._Workbook _workbook;
        private object _defaultConnectionDescriptor;

        public void ClearReportsData()
        {
            if (_workbook == null)
                return;
            foreach (object sheet in _workbook.Worksheets)
                foreach (var report in EPMExcelReportManagerRepository.GetReportManager(sheet).GetAllConnectedReports())
                    if (report is global::FPMXLClient.ReportManagement.DynamicReport dynamicReport)
                    {
                        new EPMExcelSheet(sheet).ClearReportData(dynamicReport);
                        // The emptied cells are no data to submit: the report keeps no value for them until it is refreshed.
                        for (int row = 0; row < dynamicReport.DataRowCount; row++)
                            for (int column = 0; column < dynamicReport.DataColumnCount; column++)
                                dynamicReport.KeepDataValue(row, column, null);
                    }
        }
        public void Close() => _workbook?.Close(false);
        public dynamic GetAllContainers()
        {
            var containers = new List<IOfficeConnectionContainer>();
            if (_workbook != null)
                foreach (object sheet in _workbook.Worksheets)
                    containers.Add(new EPMExcelSheet(sheet));
            return containers;
        }
        public object OfficeObject => _workbook;
        public void SaveAs(string pathToTemporarySave) => _workbook?.SaveAs(pathToTemporarySave);
        public void SetAsActiveDocument() => _workbook?.Activate();
        public void SetDefaultConnectionDescriptor(object arg0, bool arg1) => _defaultConnectionDescriptor = arg0;
        public string Name => _workbook?.Name;
        public bool IsLocked() => false;
    }
}
