// Stand-in for FPMXLClient.Office.EPMExcelSheet (the product's Office library, not in the repository): the sheet's reports
// as its report manager keeps them (OfficeConnectionContainer), the report and tuple at a cell, whether the sheet is one the add-in works on (a
// worksheet: the callers tell a formatting sheet apart themselves) and whether it is online (in a workbook that is not offline); a refresh or an expand of the sheet refreshes its reports; the sheet clears its reports' data cells. A spread shares a value among the input-ready,
// unlocked data cells of the destination, in equal parts or by the weights given.
using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.ReportManagement;

namespace FPMXLClient.Office
{
    public partial class EPMExcelSheet : IOfficeReportCleaner
    {
        public void ClearReportData(IDynamicReport report) => (report as DynamicReport)?.ClearData(_sheet);

        public bool IsCompatibleSheet() => _sheet != null;

        public bool IsOnline() => _sheet != null && !EPMExcelWorkBookManager.WorkbookIsOffline(_sheet.Parent as global::Microsoft.Office.Interop.Excel._Workbook);

        // A refresh of the sheet lays out each of its reports again; a sheet of a workbook put offline keeps its cells. A sheet
        // that holds an EVDRE is refreshed between the book's VBA hooks (EvdreManager.RunWithHooks).
        public override void RefreshDocument(bool arg0, bool arg1) => RefreshDocument(arg0, arg1, false);

        private void RefreshDocument(bool arg0, bool arg1, bool expand)
        {
            if (_sheet != null && IsOnline())
                global::FPMXLClient.EvdreManagement.EvdreManager.RunWithHooks(new[] { _sheet }, expand, () => EPMExcelReportManagerRepository.GetReportManager(_sheet).RefreshAllReports(arg0, arg1));
        }

        public override void RefreshDocument(bool arg0) => RefreshDocument(arg0, true);

        // The expand of the sheet reads it again, as its refresh does, between the expand hooks (the expansion of EVDRE rows
        // belongs to the EVDRE engine, which is not here).
        public override void ExpandDocument() => RefreshDocument(true, true, true);

        public override dynamic GetReportAndTuple(global::Microsoft.Office.Interop.Excel.Range range, out IReport activeReport, out global::FPMXLClient.Common.EpmTuple activeTuple, out global::FPMXLClient.Connection.IConnection connection)
        {
            activeReport = null;
            activeTuple = null;
            connection = null;
            var manager = _sheet == null ? null : EPMExcelReportManagerRepository.GetReportManager(_sheet) as global::FPMXLClient.Common.EPMExcelReportManager;
            if (manager == null || !manager.GetReportAndTuple(range, out activeReport, out activeTuple))
                return false;
            var descriptor = (activeReport as IDynamicReport)?.ConnectionDescriptor;
            if (descriptor != null && global::FPMXLClient.Connection.ConnectionManager.IsConnectionOpened(descriptor))
                connection = global::FPMXLClient.Connection.ConnectionManager.GetConnection(descriptor);
            return true;
        }

        public override bool GetActiveCellReportAndTuple(out IReport report, out global::FPMXLClient.Common.EpmTuple activeCell, out global::FPMXLClient.Connection.IConnection connection) =>
            (bool)GetReportAndTuple(_sheet?.Application?.ActiveCell, out report, out activeCell, out connection);
    
        private bool IsInputCell(global::Microsoft.Office.Interop.Excel.Range cell)
        {
            if (!(bool)GetReportAndTuple(cell, out IReport report, out global::FPMXLClient.Common.EpmTuple tuple, out global::FPMXLClient.Connection.IConnection connection))
                return false;
            var entry = tuple as global::FPMXLClient.Common.EpmTupleForDataEntry;
            var states = ((report as DynamicReport)?.ReportResults as ReportResult)?.Data as ReportResult.CellStates;
            if (entry == null || states == null)
                return false;
            int row = entry.Row, column = entry.Column;
            return states.GetCellInputableState(row, column) == true && states.GetCellLockState(row, column) != true;
        }

        public void PlanningFunctionSpread(object addToExistingValues, object sourceValue, object destination, object weights)
        {
            // The i-th weight belongs to the i-th cell of the destination, whether that cell takes input or not.
            var weightValues = new List<double>();
            if (weights is global::Microsoft.Office.Interop.Excel.Range weightRange)
                foreach (global::Microsoft.Office.Interop.Excel.Range weight in weightRange.Cells)
                    weightValues.Add(ReadNumber(weight.Value2));
            var cells = new List<KeyValuePair<global::Microsoft.Office.Interop.Excel.Range, double>>();
            int index = 0;
            foreach (global::Microsoft.Office.Interop.Excel.Range cell in ((global::Microsoft.Office.Interop.Excel.Range)destination).Cells)
            {
                if (IsInputCell(cell))
                    cells.Add(new KeyValuePair<global::Microsoft.Office.Interop.Excel.Range, double>(cell, weightValues.Count > 0 ? (index < weightValues.Count ? weightValues[index] : 0d) : 1d));
                index++;
            }
            double total = cells.Sum(c => c.Value);
            if (cells.Count == 0 || total == 0d)
                return;
            double value = Convert.ToDouble(sourceValue, System.Globalization.CultureInfo.InvariantCulture);
            foreach (var cell in cells)
                cell.Key.Value2 = (Convert.ToBoolean(addToExistingValues) ? ReadNumber(cell.Key.Value2) : 0d) + value * cell.Value / total;
        }

        // The number a cell holds; 0 when it holds none.
        private static double ReadNumber(object value) =>
            double.TryParse(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var number) ? number : 0d;
    }
}
