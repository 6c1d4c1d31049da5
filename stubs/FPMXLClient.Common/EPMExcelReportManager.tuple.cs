// Stand-in for FPMXLClient.Common.EPMExcelReportManager (the product's report library, not in the repository): the report
// at a cell and the cell's tuple. On a data cell the tuple is one for data entry: the members of its row and column
// tuples, then the context member of each other dimension of the application, with the cell's row and column in the
// report's data area.
using System.Linq;

namespace FPMXLClient.Common
{
    public partial class EPMExcelReportManager
    {
        public bool GetReportAndTuple(global::Microsoft.Office.Interop.Excel.Range cell, out global::FPMXLClient.ReportManagement.IReport report, out EpmTuple activeTuple)
        {
            var dynamicReport = cell == null ? null : GetAllConnectedReports().FirstOrDefault(r => r.IsOnReport(cell));
            report = dynamicReport;
            activeTuple = null;
            if (dynamicReport == null || !dynamicReport.DownAxis.HasResultMembers() || !dynamicReport.AcrossAxis.HasResultMembers() || !dynamicReport.IsOnReportDataCells(cell))
                return dynamicReport != null;
            int row = cell.Row - dynamicReport.DownAxis.Top, column = cell.Column - dynamicReport.AcrossAxis.Left;
            var tuple = new EpmTupleForDataEntry { Row = row, Column = column };
            tuple.AddRange(dynamicReport.DownAxis.ResultMembers[row].AxisTupleMembers);
            tuple.AddRange(dynamicReport.AcrossAxis.ResultMembers[column].AxisTupleMembers);
            var application = dynamicReport.OlapApplication;
            if (application != null)
                foreach (var dimension in application.GetDimensionList())
                    if (tuple[dimension] == null && dimension.GetCurrentViewMember(global::FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewLevel.Complete, application) is global::FPMXLClient.OlapUtilities.Member member)
                        tuple.Add(member);
            activeTuple = tuple;
            return true;
        }
    }
}
